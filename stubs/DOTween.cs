// A small working replacement for the part of DOTween that the scripts call: sequences of jump tweens, moved
// on each frame by a component that Init puts in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        public float duration;
        internal Action<float> set;
    }

    public class Sequence : Tween
    {
        List<Tween> parts = new List<Tween>();
        int loops = 1;
        float elapsed;

        public Sequence Append(Tween t)
        {
            parts.Add(t);
            duration += t.duration;
            return this;
        }

        // 0 or 1 plays once.
        public Sequence SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Sequence Play()
        {
            DOTween.Init();
            DOTween.runner.playing.Add(this);
            return this;
        }

        // Moves on by dt; false once the sequence has ended.
        internal bool step(float dt)
        {
            elapsed += dt;
            bool over = elapsed >= duration * Math.Max(loops, 1);
            float t = over ? duration : elapsed % duration;
            foreach (Tween p in parts)
            {
                if (t <= p.duration)
                {
                    p.set(p.duration > 0 ? t / p.duration : 1);
                    break;
                }
                t -= p.duration;
            }
            return !over;
        }
    }

    public static class DOTween
    {
        internal static DOTweenComponent runner;

        public static void Init()
        {
            if (runner == null)
                runner = new GameObject("[DOTween]", typeof(DOTweenComponent)).GetComponent<DOTweenComponent>();
        }

        public static Sequence Sequence() => new Sequence();
    }

    public class DOTweenComponent : MonoBehaviour
    {
        internal List<Sequence> playing = new List<Sequence>();

        void Update()
        {
            playing.RemoveAll(s => !s.step(Time.deltaTime));
        }
    }

    public static class ShortcutExtensions
    {
        // From where the transform is to endValue, in numJumps arcs of height jumpPower.
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            Vector3 from = target.position;
            return new Tween
            {
                duration = duration,
                set = k =>
                {
                    float f = k * numJumps % 1;
                    target.position = from + (endValue - from) * k + Vector3.up * (jumpPower * 4 * f * (1 - f));
                }
            };
        }
    }
}
