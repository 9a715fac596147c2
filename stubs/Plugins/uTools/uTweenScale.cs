// Stand-in for uTools' uTweenScale: the component the game looks up; none of its members is used.
using UnityEngine;

namespace uTools
{
    public class uTweenScale : MonoBehaviour
    {
    }
}
