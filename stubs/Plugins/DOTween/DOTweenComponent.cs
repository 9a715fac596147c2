// Stand-in for DOTween's DOTweenComponent: the hidden object whose Update runs every tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener tween)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            // Scaled Update only here; DOTween can also update late, fixed or unscaled.
            tweens.RemoveAll(t => !t.Advance(Time.deltaTime));
        }
    }
}
