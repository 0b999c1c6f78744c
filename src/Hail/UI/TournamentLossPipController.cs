/*
 * One loss marker whose look is driven by the "TournamentLoss" clip. ToggleIcon snaps it silently
 * to the clip's first or last frame, and PlayLoss plays the clip with a sound for a newly recorded
 * loss.
 */
using BELNEZA.Keystone;
using UnityEngine;

namespace Hail.UI
{
    public class TournamentLossPipController : MonoBehaviour
    {
        private const string ANIM_LOSS = "TournamentLoss";

        [SerializeField] private Animation _LossAnim;

        public void ToggleIcon(bool on)
        {
            if (_LossAnim == null)
            {
                return;
            }

            if (on)
            {
                // Sampling at the clip's length shows its final frame, the filled state.
                _LossAnim.SampleAtTime(ANIM_LOSS, _LossAnim.GetClip(ANIM_LOSS).length);
            }
            else
            {
                _LossAnim.SampleAtTime(ANIM_LOSS, 0);
            }
        }

        public void PlayLoss()
        {
            if (_LossAnim == null)
            {
                return;
            }

            AudioManager.Instance.PlayFromAudioBank("ui_tournamentloss");
            _LossAnim.Play(ANIM_LOSS);
        }
    }
}
