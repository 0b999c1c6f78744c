/*
 * Queues notifications and plays them one at a time through a single shared notifier, showing each
 * only while the game mode it targets is the current one. The static AddNotification and CleanUp
 * forward to the instance set in Awake. Both a game-mode-ready event and a new addition update
 * state and then re-check the queue. The notifier prefab is loaded and put on the dialogue layer
 * on first use, then reused.
 */
using System;
using System.Collections.Generic;
using Hail;
using BELNEZA.Events;
using BELNEZA.GameModes;
using UnityEngine;
using Hail.UI;

namespace Hail
{
    public class NotificationInfo
    {
        public string Icon;
        public string Text;
        /// <summary>
        /// A notification waits in the queue until this mode is reported ready; by default that is
        /// HailMenuMode.
        /// </summary>
        public GameModeManager.GameModeType ModeToShow = GameModeManager.GameModeType.HailMenuMode;
    }

    public class GlobalNotifierManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake; while it is null the static entry points drop their calls, so
        /// notifications added before then are lost.
        /// </summary>
        private static GlobalNotifierManager _instance;
        private List<NotificationInfo> _notificationsList = new List<NotificationInfo>();
        private GlobalNotifierController _notifierController;
        /// <summary>
        /// Holds the enum's default value until the first ON_GAME_MODE_READY event arrives.
        /// </summary>
        private GameModeManager.GameModeType _currentModeType;
        /// <summary>
        /// True from the start of a play until its completion callback, which stops
        /// CheckNotifications from starting a second one.
        /// </summary>
        private bool _playing;
        
        public static void AddNotification(NotificationInfo notification)
        {
            if (_instance == null)
            {
                return;
            }
            _instance.AddNotificationInternal(notification);
        }
        
        public static void CleanUp()
        {
            if (_instance == null)
            {
                return;
            }
            _instance.CleanUpInternal();
        }

        private void Awake()
        {
            _instance = this;
        }

        private void OnEnable()
        {
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_GAME_MODE_READY, OnGameModeReady);
        }

        private void OnDisable()
        {
            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_GAME_MODE_READY, OnGameModeReady);
        }
        
        private void AddNotificationInternal(NotificationInfo notification)
        {
            _notificationsList.Add(notification);
            CheckNotifications();
        }

        private void OnGameModeReady(object modeObject)
        {
            // The event payload must be a boxed GameModeType, otherwise this cast throws.
            _currentModeType = (GameModeManager.GameModeType)modeObject;
            CheckNotifications();
        }

        /// <summary>
        /// Plays the first queued notification whose mode matches the current one, one at a time.
        /// Each removes itself on completion and checks the queue again.
        /// </summary>
        private void CheckNotifications()
        {
            if (_playing)
            {
                return;
            }
            // Example: the queue [A menu, B battle, C menu] in menu mode plays A, then C after A
            // completes; B stays queued until a battle-mode ready event.
            for (int i = 0; i < _notificationsList.Count; i++)
            {
                if (_notificationsList[i].ModeToShow == _currentModeType)
                {
                    var notification = _notificationsList[i];
                    _playing = true;
                    PlayNotification(notification,()=>
                    {
                        _playing = false;
                        // Removing the item before the re-check keeps the finished one from being
                        // matched again.
                        _notificationsList.Remove(notification);
                        CheckNotifications();
                    });
                    return;
                }
            }
           
        }
        
        private void PlayNotification(NotificationInfo notification, System.Action onComplete)
        {
            if (_notifierController == null)
            {
                _notifierController = UIPrefabsManager.Load<GlobalNotifierController>("Hail/0.0_Global/Global_NotifierTop");
                WindowsManager.AddToCanvas(_notifierController.gameObject, UILayer.DIALOGUE);
            }
            _notifierController.PlayNotification(notification,onComplete);
        }

        /// <summary>
        /// Removes the notifier from the canvas; queued notifications are kept, the one playing too.
        /// </summary>
        private void CleanUpInternal()
        {
            _playing = false;
            if (_notifierController != null)
            {
                WindowsManager.RemoveFromCanvas(_notifierController.gameObject);
            }
        }
    }
}
