/*
 * Short DOTween pop animations for tips and labels.
 */
namespace SoulEngine
{
    using DG.Tweening;
    using UnityEngine;

    public static class AnimMgr
    {
        /// <summary>
        /// Grows the target from nothing to scale.
        /// </summary>
        public static void Enlarge(Transform tr, float scale, float time)
        {
            tr.DOKill();
            tr.localScale = Vector3.zero;
            tr.DOScale(scale, time).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Pulses the target: up to scale, then back to its normal size, in time.
        /// </summary>
        public static void EnlargeAndShrink(Transform tr, float scale, float time)
        {
            tr.DOKill();
            tr.localScale = Vector3.one;
            tr.DOScale(scale, time / 2).OnComplete(() => tr.DOScale(1, time / 2));
        }

        /// <summary>
        /// Shows the target and pops it in to scale, keeps it for stay seconds, then hides it and
        /// calls onOver.
        /// </summary>
        public static void EnlargeAndCancelByOver(Transform tr, float scale, float time, float stay, System.Action onOver = null)
        {
            tr.DOKill();
            tr.gameObject.SetActive(true);
            tr.localScale = Vector3.zero;
            tr.DOScale(scale, time).SetEase(Ease.OutBack).OnComplete(() =>
            {
                tr.DOScale(scale, stay).OnComplete(() =>
                {
                    tr.gameObject.SetActive(false);
                    if (onOver != null)
                    {
                        onOver();
                    }
                });
            });
        }
    }
}
