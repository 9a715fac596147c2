// Stand-in for uTools' uTweenColor: tweens the colour of the object's graphics.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public class uTweenColor : MonoBehaviour
    {
        public Color from = Color.white;
        Color to = Color.white;
        float duration = 1, delay, elapsed;

        public static uTweenColor Begin(GameObject go, float duration, float delay, Color from, Color to)
        {
            var tween = go.GetComponent<uTweenColor>() ?? go.AddComponent<uTweenColor>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;
            tween.elapsed = 0;
            tween.enabled = true;
            return tween;
        }

        public void ResetToBeginning()
        {
            elapsed = 0;
            Sample(0);
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed < delay)
                return;
            float t = duration > 0 ? Math.Min((elapsed - delay) / duration, 1) : 1;
            Sample(t);
            if (t >= 1)
                enabled = false;
        }

        void Sample(float t)
        {
            var c = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
            foreach (var g in GetComponents<Graphic>())
                g.color = c;
        }
    }
}
