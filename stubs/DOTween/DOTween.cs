// Small working replacement for the DOTween library: the tweens the project calls, advanced each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only three eases; DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        private readonly Func<Action<float>> mBegin;
        private readonly float mDuration;
        private Action<float> mApply;
        private float mElapsed;
        private bool mActive = true;
        internal Ease ease = Ease.OutQuad;

        internal Tween(Func<Action<float>> begin, float duration)
        {
            mBegin = begin;
            mDuration = duration;
        }

        public bool IsActive() { return mActive; }

        public bool IsComplete() { return !mActive; }

        internal void Update(float deltaTime)
        {
            // The start value is read when the tween first updates, as DOTween does.
            if (mApply == null) mApply = mBegin();
            mElapsed = Mathf.Min(mElapsed + deltaTime, mDuration);
            float t = mDuration > 0 ? mElapsed / mDuration : 1;
            mApply(Evaluate(ease, t));
            mActive = mElapsed < mDuration;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Func<Action<float>> begin, float duration) : base(begin, duration) { }
    }

    public static class DOTween
    {
        private static TweenUpdater sUpdater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(() => { float from = getter(); return (t) => setter(from + (endValue - from) * t); }, duration));
        }

        internal static Tweener Add(Tweener t)
        {
            // DOTween marks its [DOTween] object DontDestroyOnLoad; this stub does not, so its
            // updater and tweens are lost on a scene load.
            if (!sUpdater) sUpdater = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            sUpdater.tweens.Add(t);
            return t;
        }
    }

    internal class TweenUpdater : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (var t in tweens.ToArray()) t.Update(Time.deltaTime);
            tweens.RemoveAll((t) => !t.IsActive());
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(new Tweener(() => { Vector2 from = target.anchoredPosition; return (t) => target.anchoredPosition = Vector2.Lerp(from, endValue, t); }, duration));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
