using System;
using System.Collections;
using UnityEngine;

namespace Hail.UI
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Shows the clip's pose at that time without playing it.
        /// </summary>
        public static void SampleAtTime(this Animation anim, string clipName, float time)
        {
            anim.GetClip(clipName).SampleAnimation(anim.gameObject, time);
        }

        /// <summary>
        /// Plays the clip at once; the UI canvas waits for its end, then calls back.
        /// </summary>
        public static void PlayWithCallback(this Animation anim, string clipName, Action onComplete)
        {
            anim.Play(clipName);
            WindowsManager.Instance.StartCoroutine(WaitForEnd(anim, onComplete));
        }

        /// <summary>
        /// Plays the default clip at once; the routine ends with the clip and then calls back.
        /// </summary>
        public static IEnumerator PlayWithCallback(this Animation anim, Action onComplete)
        {
            anim.Play();
            return WaitForEnd(anim, onComplete);
        }

        private static IEnumerator WaitForEnd(Animation anim, Action onComplete)
        {
            while (anim != null && anim.isPlaying)
            {
                yield return null;
            }
            if (anim != null && onComplete != null)
            {
                onComplete();
            }
        }
    }
}
