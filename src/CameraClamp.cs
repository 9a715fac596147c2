/*
 * Keeps this object's position inside an X/Z rectangle every frame, after other updates, and
 * leaves Y untouched.
 */
using UnityEngine;

public class CameraClamp : MonoBehaviour
{
    public float MinX;
    public float MaxX;
    public float MinZ;
    public float MaxZ;

    void LateUpdate()
    {
        Vector3 pos;
        Clamp(gameObject.transform.position,out pos);
        gameObject.transform.position = pos;
    }

    public void Clamp(Vector3 pos,out Vector3 targetPos)
    {
        targetPos = Vector3.zero;

        targetPos.x = pos.x;
        targetPos.y = pos.y;
        targetPos.z = pos.z;

        // Each axis is clamped on its own, e.g. with MinX 0 and MaxX 10, x 12 becomes 10 and x -3
        // becomes 0.
        if (targetPos.x > MaxX) targetPos.x = MaxX;
        else if (targetPos.x < MinX) targetPos.x = MinX;
        if (targetPos.z > MaxZ) targetPos.z = MaxZ; 
        else if (targetPos.z < MinZ) targetPos.z = MinZ;
    }
}
