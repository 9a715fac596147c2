// Stand-in for DOTween (DG.Tweening): the Transform move shortcuts.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// No snapping argument here, unlike DOTween's DOMove.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(new Tweener(target, endValue, duration, false));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(new Tweener(target, endValue, duration, true));
        }
    }
}
