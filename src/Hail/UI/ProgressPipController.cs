using System;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// One step of a progress bar, filled or empty.
    /// </summary>
    public class ProgressPipController : MonoBehaviour
    {
        private const string ANIM_FILL = "ProgressPipFill";

        [SerializeField] private Animation _FillAnim;

        /// <summary>
        /// Shows the pip filled (the fill clip's last frame) or empty (its first).
        /// </summary>
        public void ToggleBar(bool on)
        {
            _FillAnim.SampleAtTime(ANIM_FILL, on ? _FillAnim.GetClip(ANIM_FILL).length : 0);
        }

        public void PlayFill(Action onComplete)
        {
            _FillAnim.PlayWithCallback(ANIM_FILL, onComplete);
        }
    }
}
