/*
 * Orders Prop_data ascending by indexNo; negative results put x first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BackPropSort : IComparer<Prop_data>
{
    public int Compare(Prop_data x, Prop_data y)
    {
        return x.indexNo - y.indexNo;
    }
}
