using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine.Events;
using UnityEngine.UI;

namespace dorteDex
{
    public static class Extensions
    {
        /// <summary>Presses the button in and out, then runs the action.</summary>
        public static void Click(this Button btn, UnityAction action)
        {
            btn.transform.DOScale(btn.transform.localScale.x * 0.9f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => action());
        }

        /// <summary>Plays the animation on track 0; callback runs each time it completes.</summary>
        public static void SetAnimation(this SkeletonGraphic skeleton, string name, bool loop, AnimationState.TrackEntryDelegate callback = null)
        {
            TrackEntry entry = skeleton.AnimationState.SetAnimation(0, name, loop);
            if (callback != null)
            {
                entry.Complete += callback;
            }
        }
    }
}
