using System.Collections;
using BELNEZA.Events;
using Hail.UI;
using UnityEngine;

namespace Hail
{
    /// <summary>
    /// The menu: the global HUD with its main hub, and the notifier.
    /// </summary>
    public class HailMenuMode
    {
        /// <summary>
        /// MatchResponse is the answer to the match just played, if the menu follows one.
        /// </summary>
        public class Config
        {
            public object MatchResponse;
            public HailGame.GameResults GameResults;
        }

        private readonly Config _config;

        public HailMenuMode(Config config)
        {
            _config = config;
        }

        /// <summary>
        /// Opens the menu and reports the mode ready, then reports the end of the menu's fade-in.
        /// </summary>
        public IEnumerator Enter()
        {
            GlobalHudController hud = WindowsManager.Open<GlobalHudController>("Hail/0.0_Global/GlobalHud", UILayer.SCREEN);
            hud.Init(_config);
            new GameObject("GlobalNotifierManager").AddComponent<GlobalNotifierManager>();
            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_GAME_MODE_READY, GameModeManager.GameModeType.HailMenuMode);

            CanvasGroup fade = hud.GetComponent<CanvasGroup>();
            while (fade.alpha < 1)
            {
                yield return null;
            }
            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE);
        }
    }
}
