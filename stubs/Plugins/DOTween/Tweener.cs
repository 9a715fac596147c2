// Stand-in for DOTween's Tweener: one move of a Transform, with DOTween's default ease (OutQuad).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly Transform target;
        readonly Vector3 to;
        readonly float duration;
        readonly bool local;
        Vector3 from;
        float elapsed = -1;

        internal Tweener(Transform target, Vector3 to, float duration, bool local)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
            this.local = local;
        }

        // Moves the target on by dt; false once the move is over or the target is gone.
        internal bool Advance(float dt)
        {
            if (!target)
                return false;
            if (elapsed < 0)
            {
                from = local ? target.localPosition : target.position;
                elapsed = 0;
            }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1, e = t * (2 - t);
            var p = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
            if (local)
                target.localPosition = p;
            else
                target.position = p;
            return t < 1;
        }
    }
}
