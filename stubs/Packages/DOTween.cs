// Stand-in for DOTween (DG.Tweening): DOMove and DOScale move a transform to its end value over the
// duration, stepped by the frame loop; KillAll stops them, completing them first when asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action<float> apply;
        internal Func<bool> alive;
        internal float duration, elapsed;

        internal bool Advance(float dt)
        {
            if (!alive()) return true;
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(t);
            return t >= 1;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();

        internal static Tweener Start(Transform target, Func<Vector3> from, Action<Vector3> set, Vector3 to, float duration)
        {
            Vector3 start = from();
            // Values move in a straight line with Lerp, unlike DOTween, whose default ease is
            // OutQuad. Tweens advance only when Step is called.
            var t = new Tweener { duration = duration, alive = () => target != null, apply = k => set(Vector3.Lerp(start, to, k)) };
            running.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (Tweener t in running.ToArray()) if (t.Advance(dt)) running.Remove(t);
        }

        public static int KillAll(bool complete = false)
        {
            Tweener[] all = running.ToArray();
            running.Clear();
            if (complete) foreach (Tweener t in all) t.Advance(float.MaxValue);
            return all.Length;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Start(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Start(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }
    }
}

namespace DG.Tweening.CustomPlugins
{
    // GM.cs imports this namespace; nothing in it is called.
    internal static class PureQuaternionPlugin { }
}
