/*
 * Each public method passes its arguments to the DOTween shortcut of the same name on the given
 * RectTransform, CanvasGroup or Component, converts UIEase through toEase, and chains the delay,
 * the update mode and a completion callback that does nothing when onComplete is null.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace VelviBex.UI
{
    /// <summary>
    /// Panel tweens on unscaled time, so panels open and close while the game is paused.
    /// </summary>
    public class Utils
    {
        public enum UIEase
        {
            Linear,
            OutBack,
            InBack
        }

        /// <summary>
        /// Each UIEase maps to the Ease of the same name, and any other value falls back to Linear.
        /// </summary>
        static Ease toEase(UIEase ease)
        {
            switch (ease)
            {
                case UIEase.OutBack:
                    return Ease.OutBack;
                case UIEase.InBack:
                    return Ease.InBack;
                default:
                    return Ease.Linear;
            }
        }

        public static void DOKill(Component target)
        {
            target.DOKill();
        }

        public static void DOAnchorPos(RectTransform rt, Vector2 pos, float time, UIEase ease, float delay, UnityAction onComplete = null)
        {
            rt.DOAnchorPos(pos, time).SetEase(toEase(ease)).SetDelay(delay).SetUpdate(true).OnComplete(() => onComplete?.Invoke());
        }

        public static void DOFade(CanvasGroup canvasGroup, float to, float time, float delay, UnityAction onComplete = null)
        {
            // No ease is set here, so the fade runs with the tween's default ease.
            canvasGroup.DOFade(to, time).SetDelay(delay).SetUpdate(true).OnComplete(() => onComplete?.Invoke());
        }

        public static void DOScale(RectTransform rt, float to, float time, UIEase ease, float delay, UnityAction onComplete = null)
        {
            rt.DOScale(to, time).SetEase(toEase(ease)).SetDelay(delay).SetUpdate(true).OnComplete(() => onComplete?.Invoke());
        }
    }
}
