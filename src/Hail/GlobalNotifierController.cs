/*
 * Shows one top-of-screen notification: PlayNotification sets the icon sprite and text, plays the
 * notifier animation and runs the callback when the animation ends, which is how
 * GlobalNotifierManager learns it may play the next one.
 */
using System;
using BELNEZA.Keystone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Hail.UI;

namespace Hail
{
    public class GlobalNotifierController : MonoBehaviour
    {
        private const string ANIM_NOTIFY = "Global_NotifierTop";

        [SerializeField]
        private Animation _NotifierAnim;
        [SerializeField]
        private Image _NotifierIcon;
        [SerializeField]
        private TextMeshProUGUI _NotifierText;

        private void Start()
        {
            // Poses the animation at its first frame so the notifier rests in its starting state
            // before any notification plays.
            _NotifierAnim.SampleAtTime(ANIM_NOTIFY, 0.0f);
        }

        public void PlayNotification(NotificationInfo notification, Action onComplete)
        {
            _NotifierIcon.sprite = UIPrefabsManager.LoadSprite(notification.Icon);
            _NotifierText.text = notification.Text;
            _NotifierAnim.PlayWithCallback(ANIM_NOTIFY, () =>
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
            });
        }
    }
}
