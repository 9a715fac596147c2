/*
 * On Start, moves this object once to an end point: targetPos scaled by the parent canvas's local
 * scale, added to the canvas position.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SimulationParabolicMovement : MonoBehaviour {

    public Vector3 targetPos;

    public float duration;
    public Vector3 pos;
    Canvas canvas;
    
	void Start ()
    {
        canvas = transform.GetComponentInParent<Canvas>();
        // Example: a canvas at (0,0,0) with scale 0.01 and targetPos (200,100,0) gives pos
        // (2,1,0).
        pos = canvas.transform.position + new Vector3(canvas.transform.localScale.x * targetPos.x, canvas.transform.localScale.y * targetPos.y, canvas.transform.localScale.z * targetPos.z);
        transform.DOMove(pos, duration);
    }

    void Update ()
    {
	    
	}

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(pos, "完成点", false);
    }
}
