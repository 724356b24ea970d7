// Stand-in for DOTween (DG.Tweening): tweens that really interpolate, driven every frame by a hidden
// DontDestroyOnLoad behaviour, on scaled time or, after SetUpdate(true), unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here; DOTween's own Ease has many more.
    /// </summary>
    public enum Ease { Linear, OutBack, InBack }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Delay, m_Elapsed;
        internal bool m_Unscaled;
        internal int m_Loops = 1;
        /// <summary>
        /// Linear by default here, while DOTween gives new Tweeners OutQuad unless its default ease
        /// is changed.
        /// </summary>
        internal Ease m_Ease = Ease.Linear;
        TweenCallback m_OnComplete;

        public Tween SetDelay(float delay) { m_Delay = delay; return this; }
        public Tween SetEase(Ease ease) { m_Ease = ease; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { m_Unscaled = isIndependentUpdate; return this; }
        public Tween SetLoops(int loops) { m_Loops = loops; return this; }
        public Tween OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        /// <summary>Advances by dt; true once the last loop has ended and OnComplete has run.</summary>
        internal bool advance(float dt)
        {
            m_Elapsed += dt;
            if (m_Elapsed < m_Delay || !play(m_Elapsed - m_Delay)) return false;
            if (m_Loops != 1)
            {
                if (m_Loops > 0) m_Loops--;
                restart();
                return false;
            }
            m_OnComplete?.Invoke();
            return true;
        }

        /// <summary>Plays to the given time since the start; true when it has ended.</summary>
        internal abstract bool play(float time);

        /// <summary>A new loop, from the first loop's values.</summary>
        internal virtual void restart() => m_Elapsed = m_Delay;

        internal virtual bool targetDestroyed => m_Target is UnityEngine.Object o && !o;

        /// <summary>This frame's step: unscaled after SetUpdate(true), else scaled.</summary>
        internal float frameDelta => m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    public sealed class Tweener : Tween
    {
        readonly float m_Duration;
        readonly Func<Action<float>> m_Begin;
        Action<float> m_Apply;

        /// <summary>begin reads the start value when the tween starts and returns how to set a point of the way.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            m_Target = target;
            m_Duration = duration;
            m_Begin = begin;
        }

        internal override bool play(float time)
        {
            if (m_Apply == null) m_Apply = m_Begin();
            float p = m_Duration <= 0 ? 1 : Math.Min(1, time / m_Duration);
            const float s = 1.70158f;
            switch (m_Ease)
            {
                case Ease.OutBack: m_Apply((p - 1) * (p - 1) * ((s + 1) * (p - 1) + s) + 1); break;
                case Ease.InBack: m_Apply(p * p * ((s + 1) * p - s)); break;
                default: m_Apply(p); break;
            }
            return p >= 1;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Tweens = new List<Tween>();
        int m_Current;

        public Sequence Append(Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            m_Tweens.Add(t);
            return this;
        }

        /// <summary>Plays its tweens in turn, each on the frames after the one before it ended.</summary>
        internal override bool play(float time)
        {
            while (m_Current < m_Tweens.Count && m_Tweens[m_Current].advance(frameDelta)) m_Current++;
            return m_Current >= m_Tweens.Count;
        }

        internal override void restart()
        {
            base.restart();
            m_Current = 0;
            foreach (var t in m_Tweens) t.restart();
        }

        internal override bool targetDestroyed => m_Tweens.Exists(t => t.targetDestroyed);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static Driver s_Driver;

        public static Sequence Sequence() => add(new DG.Tweening.Sequence());

        internal static T add<T>(T t) where T : Tween
        {
            if (!s_Driver)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<Driver>();
            }
            s_Tweens.Add(t);
            return t;
        }

        internal static int kill(object target) => s_Tweens.RemoveAll(t => t.m_Target == target);

        /// <summary>The hidden behaviour that advances every tween once a frame.</summary>
        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in s_Tweens.ToArray())
                {
                    if (!s_Tweens.Contains(t)) continue;
                    if (t.targetDestroyed || t.advance(t.frameDelta)) s_Tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener to(object target, float duration, Func<Action<float>> begin) => DOTween.add(new Tweener(target, duration, begin));

        static float lerp(float a, float b, float p) => a + (b - a) * p;

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) => to(target, duration, () =>
        {
            var from = target.localPosition;
            return p => target.localPosition = new Vector3(lerp(from.x, endValue, p), target.localPosition.y, target.localPosition.z);
        });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) => to(target, duration, () =>
        {
            var from = target.localPosition;
            return p => target.localPosition = new Vector3(target.localPosition.x, lerp(from.y, endValue, p), target.localPosition.z);
        });

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => to(target, duration, () =>
        {
            var from = target.localScale;
            return p => target.localScale = new Vector3(lerp(from.x, endValue.x, p), lerp(from.y, endValue.y, p), lerp(from.z, endValue.z, p));
        });

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) => to(target, duration, () =>
        {
            var from = target.localScale;
            return p => target.localScale = new Vector3(lerp(from.x, endValue, p), target.localScale.y, target.localScale.z);
        });

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) => to(target, duration, () =>
        {
            var from = target.anchoredPosition;
            return p => target.anchoredPosition = new Vector2(lerp(from.x, endValue.x, p), lerp(from.y, endValue.y, p));
        });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) => to(target, duration, () =>
        {
            var from = target.anchoredPosition;
            return p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, lerp(from.y, endValue, p));
        });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) => to(target, duration, () =>
        {
            float from = target.alpha;
            return p => target.alpha = lerp(from, endValue, p);
        });

        public static Tweener DOFade(this Image target, float endValue, float duration) => to(target, duration, () =>
        {
            var from = target.color;
            return p => target.color = new Color(from.r, from.g, from.b, lerp(from.a, endValue, p));
        });

        public static int DOKill(this Component target) => DOTween.kill(target);
    }
}
