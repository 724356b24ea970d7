/*
 * Plays named animations on a Spine skeleton on track 0 and can run a callback once when one
 * completes. Start looks up the SkeletonAnimation on the same object if none was assigned, so
 * PlayAnim and StopAnim need it set first. Each play with a callback first unsubscribes the
 * handler kept in m_Listen.
 */
using Spine;
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using Skin = Spine.Skin;

namespace VelviBex
{
    public class SpineRole : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;

        void Start()
        {
            if (!skeletonAnimation)
                skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
        }
        
        string m_CurAnimName = "";
        /// <summary>
        /// Last Complete handler subscribed, kept so the next PlayAnim can remove it; removing one
        /// that already fired does nothing.
        /// </summary>
        AnimationState.TrackEntryDelegate m_Listen;

        public void PlayAnim(string animName,UnityAction func=null,bool loop = false)
        {
            m_CurAnimName = animName;
            //清空之前得动作
            skeletonAnimation.AnimationState.ClearTracks();
            skeletonAnimation.AnimationState.SetAnimation(0, animName, loop);
            if (func != null)
            {
                // A new callback replaces that of an earlier play that has not completed.
                skeletonAnimation.AnimationState.Complete -= m_Listen;
                AnimationState.TrackEntryDelegate listen = null;
                // Declared null first so the lambda can refer to itself and unsubscribe after its
                // first Complete event, making the callback fire once.
                listen = (TrackEntry a) =>
                {
                    func();
                    skeletonAnimation.AnimationState.Complete -= listen;
                    listen = null;
                };

                skeletonAnimation.AnimationState.Complete += listen;
                m_Listen = listen;
            }
        }

        /// <summary>
        /// Fades track 0 to an empty animation over mixDuration seconds; 0 clears it at once.
        /// </summary>
        public void StopAnim(float mixDuration=0)
        {
            skeletonAnimation.AnimationState.SetEmptyAnimation(0, mixDuration);
        }
    }
    
}
