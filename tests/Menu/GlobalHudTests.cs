/*
 * Checks the global HUD in menu mode: the start-up that brings up the menu and sends the
 * mode-ready and fade-in events, hiding the HUD and fading its top bar, the store buttons, and
 * level-up popups queued one after another. Each test builds its UI through OpenHud or the game
 * mode manager, moves time on only with Frames and reads results from the Scene text dump, both
 * helpers from GlobalWidgetsTests.
 */
using System;
using System.Collections.Generic;
using BELNEZA.Events;
using Hail;
using Hail.UI;
using UnityEngine;
using Xunit;
using static Tests.Menu.GlobalWidgetsTests;

namespace Tests.Menu
{
    public class GlobalHudTests
    {
        /// <summary>
        /// Empties every UI layer first, so window counts and lookups by name in the calling test
        /// see only what this HUD brings up.
        /// </summary>
        internal static GlobalHudController OpenHud()
        {
            ClearCanvas();
            GlobalHudController hud = WindowsManager.Open<GlobalHudController>("Hail/0.0_Global/GlobalHud", UILayer.SCREEN);
            hud.Init(new HailMenuMode.Config());
            return hud;
        }

        [Fact]
        public void StartLogsInAndBringsUpTheMenuAndSendsItsEvents()
        {
            GameServer.Server.Restart();
            ClearCanvas();
            List<object> sent = new List<object>();
            // Both listeners write to one list, so the asserts check arrival order as well as
            // content. The delegates are kept in variables so the same ones can be unregistered at
            // the end and stop appending in later tests.
            Action<object> onReady = mode => sent.Add(mode);
            Action onFadeIn = () => sent.Add("faded in");
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_GAME_MODE_READY, onReady);
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE, onFadeIn);
            GameObject scene = new GameObject("GameModeManager");
            scene.AddComponent<GameModeManager>();

            // One frame is expected to bring the mode-ready event alone; the fade-in event is
            // expected only after twelve more, and after mode-ready.
            Frames(1);
            Assert.Equal(new object[] { GameModeManager.GameModeType.HailMenuMode }, sent);
            Frames(12);
            Assert.Equal(new object[] { GameModeManager.GameModeType.HailMenuMode, "faded in" }, sent);
            string text = Scene();
            // Carriage returns are stripped so the \n in the expected line matches whether the
            // dump ends its lines with \n or \r\n.
            Assert.Contains("UICanvas/SCREEN/GlobalHud alpha=1\n", text.Replace("\r", ""));
            Assert.Contains("UICanvas/SCREEN/GlobalHud/GlobalBottomBar", text);
            Assert.Contains("UICanvas/SCREEN/GlobalHud/GlobalTopBar/_SoftCurrency text=\"1200\"", text);
            Assert.Contains("UICanvas/SCREEN/MainHub/_HomeTab", text);
            Assert.IsType<HailMenuMode.Config>(GameModeManager.Instance.CurrentModeData);

            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_GAME_MODE_READY, onReady);
            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE, onFadeIn);
            // Removes the manager's object after its listeners, so later tests do not find it in
            // the scene.
            UnityEngine.Object.Destroy(scene);
        }

        [Fact]
        public void HudHidesOffScreenAndItsTopBarFadesUnlessTheScreenOrBarKeepsIt()
        {
            GlobalHudController hud = OpenHud();
            Vector3 origin = hud.transform.position;
            // Hiding is expected to move the HUD to world (0, 1000, 0) rather than deactivate it,
            // and showing it to restore the exact earlier position.
            hud.Toggle(false);
            Assert.Equal(new Vector3(0, 1000, 0), hud.transform.position);
            hud.Toggle(true);
            Assert.Equal(origin, hud.transform.position);

            CanvasGroup bar = hud.TopBar.CanvasGroup;
            hud.ToggleTopBar(false);
            // Twelve frames let the fade finish: hidden means alpha 0 with no interaction or
            // raycasts, and shown restores all three.
            Frames(12);
            Assert.Equal((0f, false, false), (bar.alpha, bar.interactable, bar.blocksRaycasts));
            hud.ToggleTopBar(true);
            Frames(12);
            Assert.Equal((1f, true, true), (bar.alpha, bar.interactable, bar.blocksRaycasts));

            // forceVisible is set only for the first hide call and cleared before the second,
            // which is then kept from hiding only by the home tab's ShowTopBar. The final check
            // expects the bar still visible after both calls.
            hud.TopBar.forceVisible = true;
            hud.ToggleTopBar(false);
            hud.TopBar.forceVisible = false;
            Window<MainHubController>(UILayer.SCREEN, "MainHub").GetHubTabController<HubTabController>(MainHubController.HubScreens.Home).ShowTopBar = true;
            hud.ToggleTopBar(false);
            Frames(12);
            Assert.Equal((1f, true), (bar.alpha, bar.blocksRaycasts));
        }

        [Fact]
        public void StoreButtonsShowTheRewardsTabAtTheirSection()
        {
            GlobalHudController hud = OpenHud();
            hud.TopBar.OnClickSoftCurrencyStore();
            string text = Scene();
            Assert.Contains("MainHub/_RewardsTab/_SoftCurrencySection", text);
            Assert.DoesNotContain("_HardCurrencySection", text);
            Assert.DoesNotContain("MainHub/_HomeTab", text);

            hud.GoToStoreSection(StoreController.Section.HardCurrency);
            Assert.Contains("MainHub/_RewardsTab/_HardCurrencySection", Scene());
            Assert.DoesNotContain("_SoftCurrencySection", Scene());
        }

        [Fact]
        public void LevelUpsShowOneAtATimeAndEachPlaysItsDropsFromThePopup()
        {
            GlobalHudController hud = OpenHud();
            // A null config and a second config for level 3 are queued as well; after five frames
            // only one popup, for level 2, is expected on the popup layer.
            hud.AddLevelUpConfig(null);
            hud.AddLevelUpConfig(new PlayerLevelUpController.Config { NewLevel = 2 });
            hud.AddLevelUpConfig(new PlayerLevelUpController.Config { NewLevel = 3 });
            hud.AddLevelUpConfig(new PlayerLevelUpController.Config { NewLevel = 3 });
            Frames(5);
            Assert.Equal(1, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
            PlayerLevelUpController popup = Window<PlayerLevelUpController>(UILayer.POPUP, "3.2_PlayerLevelUp");
            Assert.Contains("3.2_PlayerLevelUp/_LevelText text=\"2\"", Scene());
            popup.OnClickClose();
            TMPro.TextMeshProUGUI fly = hud.TopBar.transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>();
            Assert.Equal(UI.UIColorsHelper.GetCurrencyColor(BELNEZA.Client.Consumables.Types.SoftCurrency), fly.color);

            List<string> expected = new List<string>
            {
                "GlobalTopBar/CurrencyFlyText text=\"+250\"",
                "GlobalTopBar/CurrencyFlyText text=\"+10\"",
                "HudTextCallout/_Text text=\"<sprite=\"currency\" index=15> + 5 Knight\"",
                "HudTextCallout/_Text text=\"<sprite=\"currency\" index=4> + 1 Tournament Token\"",
                "HudTextCallout/_Text text=\"+ 1 Chest Key\"",
                "3.2_PlayerLevelUp/_LevelText text=\"3\""
            };
            List<string> seen = new List<string>();
            for (int frame = 0; frame < 100; frame++)
            {
                string text = Scene();
                // Each frame adds the expected lines newly found in the dump, once each. Lines
                // that first appear in the same frame are added in list order, not in the order
                // they appeared.
                seen.AddRange(expected.FindAll(line => text.Contains(line) && !seen.Contains(line)));
                Frames(1);
            }
            // The level-3 line is left out of the order check, so the five level-2 rewards must
            // appear in order while level 3 may open anywhere among them; seen as +250, +10, level
            // 3, Knight, Token, Key, the filter leaves the five in order.
            Assert.Equal(expected.GetRange(0, 5), seen.FindAll(line => line != expected[5]));
            Assert.Contains(expected[5], seen);
            Window<PlayerLevelUpController>(UILayer.POPUP, "3.2_PlayerLevelUp").OnClickClose();
            Frames(30);
            // No popup after closing one level-3 popup means the duplicate level-3 config is
            // expected not to open another.
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
        }
    }
}
