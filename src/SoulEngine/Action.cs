/*
 * Looping tween animations used by the menu: a pulsing scale and a swinging rotation. Calling one
 * again on the same target restarts it instead of stacking another loop.
 */
namespace SoulEngine.Action
{
    using DG.Tweening;
    using UnityEngine;

    public static class ActionExtend
    {
        public static void ScaleLoops(this Transform tr, float scale, float time)
        {
            tr.DOKill();
            tr.localScale = Vector3.one;
            tr.DOScale(scale, time).SetLoops(-1, LoopType.Yoyo);
        }

        public static void RotateLoops(this Transform tr, float angle, float time)
        {
            tr.DOKill();
            tr.localEulerAngles = new Vector3(0, 0, -angle);
            tr.DORotate(new Vector3(0, 0, angle), time).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
