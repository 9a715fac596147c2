// Stand-in for uTools' uDragObject: the component the game adds; none of its members is used.
using UnityEngine;

namespace uTools
{
    public class uDragObject : MonoBehaviour
    {
    }
}
