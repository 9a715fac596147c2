using UnityEngine;

public class CameraClamp : MonoBehaviour
{
    public float MinX;
    public float MaxX;
    public float MinZ;
    public float MaxZ;

    /// <summary>
    /// Runs in LateUpdate so the clamp applies after any Update movement in the same frame.
    /// </summary>
    void LateUpdate()
    {
        Vector3 pos;
        Clamp(gameObject.transform.position,out pos);
        gameObject.transform.position = pos;
    }

    public void Clamp(Vector3 pos,out Vector3 tagertPos)
    {
        tagertPos = Vector3.zero;

        tagertPos.x = pos.x;
        tagertPos.y = pos.y;
        tagertPos.z = pos.z;

        // Only X and Z are limited, and Y passes through unchanged. Assumes MinX ≤ MaxX and MinZ ≤
        // MaxZ.
        if (tagertPos.x > MaxX) tagertPos.x = MaxX;
        else if (tagertPos.x < MinX) tagertPos.x = MinX;
        if (tagertPos.z > MaxZ) tagertPos.z = MaxZ; 
        else if (tagertPos.z < MinZ) tagertPos.z = MinZ;
    }
}
