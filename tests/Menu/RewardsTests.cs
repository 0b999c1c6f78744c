/*
 * Tests the daily-login reward cells and the main-hub free-chest button against a game server
 * restarted from its state file, which each test may edit before logging in. LogIn restarts the
 * server with the JSON built by State, logs the client in and clears the canvas. The Cell and
 * FreeChestButton helpers then put a widget on the canvas, and the tests tap it and check the
 * scene text from Scene(). Frames steps the engine so delayed animations and refreshes can happen.
 * The server and the ClientManager singleton are shared between tests, so every test starts with
 * LogIn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BELNEZA.Client;
using BELNEZA.Client.Model;
using BELNEZA.Keystone.UI;
using GameServer;
using Hail.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.GlobalWidgetsTests;

namespace Tests.Menu
{
    public class RewardsTests
    {
        /// <summary>
        /// A 300 soft-currency drop. With the 1200 starting balance that the tests assert after
        /// login, one claim gives 1200 + 300 = 1500.
        /// </summary>
        private static readonly ProductDrop Gold = new ProductDrop { Type = BELNEZA.Client.Consumables.Types.SoftCurrency, ID = "soft_currency", Quantity = 300, Layout = "currency" };

        /// <summary>
        /// The server starts again from its state file, changed as the test says, and the client
        /// logs in.
        /// </summary>
        internal static void LogIn(Action<JObject> change = null)
        {
            // The server restarts before the login so that the client reads the edited state and
            // nothing left by an earlier test.
            Server.Restart(State(change));
            // A login error fails the test through the callback's assertion.
            ClientManager.Instance.Login(err => Assert.Null(err));
            ClearCanvas();
        }

        /// <summary>
        /// Rereads GameServer/state.json from the test output folder on every call, so edits never
        /// carry over between calls. The caller's change edits the parsed JObject in place before
        /// it is serialized back. With a null change, the file's content is returned as parsed.
        /// </summary>
        internal static string State(Action<JObject> change)
        {
            JObject state = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "state.json")));
            if (change != null)
            {
                change(state);
            }
            return state.ToString();
        }

        /// <summary>
        /// Sets the tokens of the first product: count and totalUsedCount. The state must still
        /// hold that tokens object, because Json.NET's indexer returns null for a missing key and
        /// the next index then throws.
        /// </summary>
        private static void FreeChestTokens(JObject state, int count, int used)
        {
            state["products"][0]["tokens"]["count"] = count;
            state["products"][0]["tokens"]["totalUsedCount"] = used;
        }

        /// <summary>
        /// Loads a daily-login cell, adds it to the POPUP layer and initialises it as day 3 in the
        /// given animation state. The bar may be null when the test never claims, and onReveal
        /// becomes the cell's OnRevealComplete callback.
        /// </summary>
        private static DailyLoginCellController Cell(string state, ProductDrop drop, bool chest, PopupTopBarContainer bar, Action<DailyLoginCellController.Config> onReveal = null)
        {
            DailyLoginCellController cell = UIPrefabsManager.Load<DailyLoginCellController>("Hail/7.0_DailyLogin/DailyLoginCell");
            WindowsManager.AddToCanvas(cell.gameObject, UILayer.POPUP);
            cell.Init(new DailyLoginCellController.Config { AnimState = state, Day = 3, Drop = drop, IsChest = chest, DailyLoginTopBar = bar, OnRevealComplete = onReveal });
            return cell;
        }

        /// <summary>
        /// A READY cell plays the open clip. The first tap claims 300 gold (1200 to 1500), shows
        /// the callout, sound and invisible loading overlay, and leaves the top bar at 1200 at
        /// first. The fly text appears after 10 frames and 1500 after 20 more.
        /// </summary>
        [Fact]
        public void ReadyCellClaimsItsRewardThenPlaysItAndASecondClaimIsRefused()
        {
            LogIn();
            PopupTopBarContainer bar = UIPrefabsManager.Load<PopupTopBarContainer>("Hail/7.0_DailyLogin/DailyLoginTopBar");
            DailyLoginCellController cell = Cell(DailyLoginCellController.ANIM_READY, Gold, false, bar);
            string text = Scene();
            Assert.Contains("DailyLoginCell/_CellAnim clip=DailySlotOpen", text);
            Assert.Contains("DailyLoginCell/_DayText text=\"Day 3\"", text);
            Assert.Contains("DailyLoginCell/_DropContainer/pf_store_item_currency/_Name text=\"Gold\"", text);

            cell.OnClickCell();
            text = Scene();
            Assert.Equal(1500, ClientManager.Instance.UserStat.SoftCurrency);
            Assert.Contains("DailyLoginCell/_CellAnim clip=DailySlotReceived", text);
            Assert.Contains("HudTextCallout/_Text text=\"Claimed!\"", text);
            Assert.Contains("UICanvas/DIALOGUE/Loading_INVISIBLE", text);
            Assert.Contains("AudioManager sound=ui_purchase", text);
            Assert.Contains("DailyLoginTopBar/_SoftCurrency text=\"1200\"", text);
            Frames(10);
            Assert.Contains("DailyLoginTopBar/CurrencyFlyText text=\"+300\"", Scene());
            Frames(20);
            Assert.Contains("DailyLoginTopBar/_SoftCurrency text=\"1500\"", Scene());
            // The loading overlay is gone once the currency animation has finished.
            Assert.DoesNotContain("Loading_INVISIBLE", Scene());

            // A second tap on the claimed cell shows no callout and no loading overlay, and the
            // balance stays at 1500.
            cell.OnClickCell();
            Assert.DoesNotContain("Claimed!", Scene());
            Assert.DoesNotContain("Loading_", Scene());
            Assert.Equal(1500, ClientManager.Instance.UserStat.SoftCurrency);
        }

        /// <summary>
        /// Cells that are not READY only show a message. The balance staying at 1200 shows that
        /// neither tap claimed anything.
        /// </summary>
        [Fact]
        public void UpcomingAndClaimedCellsOnlyTellThePlayer()
        {
            LogIn();
            Cell(DailyLoginCellController.ANIM_IDLE, Gold, false, null).OnClickCell();
            Assert.Contains("HudTextCallout/_Text text=\"Log in on this day to claim\"", Scene());
            DailyLoginCellController claimed = Cell(DailyLoginCellController.ANIM_CLAIMED, Gold, false, null);
            // A CLAIMED cell is shown posed on the received clip rather than playing it.
            Assert.Contains("DailyLoginCell/_CellAnim pose=DailySlotReceived@0.25", Scene());
            claimed.OnClickCell();
            Assert.Contains("HudTextCallout/_Text text=\"Already claimed\"", Scene());
            Assert.Equal(1200, ClientManager.Instance.UserStat.SoftCurrency);
        }

        [Fact]
        public void ChestCellRevealsTheServersDropsAndTurnsClaimedWhenTheRevealEnds()
        {
            // Starts from a state with claimedDays set to 3, then taps a READY chest cell for day
            // 3.
            LogIn(state => state["loginRewards"]["claimedDays"] = 3);
            PopupTopBarContainer bar = UIPrefabsManager.Load<PopupTopBarContainer>("Hail/7.0_DailyLogin/DailyLoginTopBar");
            List<DailyLoginCellController.Config> revealed = new List<DailyLoginCellController.Config>();
            ProductDrop chest = new ProductDrop { Type = BELNEZA.Client.Consumables.Types.Recipe, ID = "silver_chest", Quantity = 1, Layout = "chest" };
            // revealed.Add records the config each time OnRevealComplete fires, so its count shows
            // how many times the reveal ended.
            Cell(DailyLoginCellController.ANIM_READY, chest, true, bar, revealed.Add).OnClickCell();

            string text = Scene();
            Assert.Contains("2.2.2_ChestOpening/_Chest sprite=silver_chest", text);
            // The Gold item comes before the Knight card in the scene text, so the server's drops
            // are shown in that order.
            Assert.True(text.IndexOf("pf_store_item_currency/_Name text=\"Gold\"") < text.IndexOf("pf_store_item_card/_Name text=\"Knight\""));
            // The top bar already reads 1400 while the reveal is open. The cell does not turn
            // claimed until the reveal is finished.
            Assert.Contains("DailyLoginTopBar/_SoftCurrency text=\"1400\"", text);
            Assert.DoesNotContain("DailySlotReceived", text);

            // Finishing the reveal turns the cell to its received clip, fires the callback once
            // and leaves no popup open.
            Window<TreasureRevealController>(UILayer.POPUP, "2.2.2_ChestOpening").OnClickFinish();
            Assert.Contains("DailyLoginCell/_CellAnim clip=DailySlotReceived", Scene());
            Assert.Single(revealed);
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
        }

        /// <summary>
        /// Loaded inactive and activated only after the four ChestIcon images are parented and
        /// written into the private _ChestImages. Unity runs a component's enable-time code on
        /// activation, so that code sees the icons. One frame then lets the button refresh.
        /// </summary>
        private static FreeChestController FreeChestButton()
        {
            FreeChestController button = UIPrefabsManager.Load<FreeChestController>("Hail/2.0_MainHub/FreeChestButton", startInactive: true);
            List<Image> icons = new List<Image>();
            for (int i = 0; i < 4; i++)
            {
                icons.Add(UIPrefabsManager.Load<Image>("Hail/2.0_MainHub/ChestIcon" + i));
                icons[i].transform.SetParent(button.transform, false);
            }
            SetField(button, "_ChestImages", icons);
            WindowsManager.AddToCanvas(button.gameObject, UILayer.SCREEN);
            button.gameObject.SetActive(true);
            Frames(1);
            return button;
        }

        /// <summary>
        /// In the default state, icon 1 is on, icon 2 is off and icon 3 is not shown, and a tooltip
        /// tap opens nothing while a chest is ready. A tap buys and reveals an Archer, switches to
        /// the Open01 clip, turns icon 1 off and changes the balance from 1200 to 1250.
        /// </summary>
        [Fact]
        public void FreeChestButtonShowsReadyChestsAndATapBuysAndRevealsOne()
        {
            LogIn();
            GlobalHudTests.OpenHud();
            FreeChestController button = FreeChestButton();
            string text = Scene();
            Assert.Contains("GlobalTopBar/_SoftCurrency text=\"1200\"", text);
            Assert.Contains("FreeChestButton/_OpenText", text);
            Assert.DoesNotContain("FreeChestButton/_TimerController", text);
            Assert.Contains("FreeChestButton/_ChestsAnim clip=BtnFreeChestOpen02", text);
            Assert.Contains("ChestIcon1 sprite=pf_icon_free_chest_on", text);
            Assert.Contains("ChestIcon2 sprite=pf_icon_free_chest_off", text);
            Assert.DoesNotContain("ChestIcon3", text);
            // Hides any tooltip first, so the null check below reflects only this tap.
            GlobalTooltipController.HideStatsTooltip();
            button.GetComponent<OpenGlobalTooltipComponent>().OnClick();
            Assert.True(GlobalTooltipController.CURRENT_TOOLTIP == null);

            button.OnClick();
            text = Scene();
            Assert.Contains("2.2.2_ChestOpening/_TreasureContainer/pf_store_item_card/_Name text=\"Archer\"", text);
            Assert.Contains("FreeChestButton/_ChestsAnim clip=BtnFreeChestOpen01", text);
            Assert.Contains("ChestIcon1 sprite=pf_icon_free_chest_off", text);
            Assert.Equal(1250, ClientManager.Instance.UserStat.SoftCurrency);
            Assert.Contains("GlobalTopBar/_SoftCurrency text=\"1250\"", text);
        }

        [Fact]
        public void AcceptedUpgradeBuysTheUpgradedChestThenTheButtonCoolsDown()
        {
            // With one token left and three used, the tap opens the upgrade popup instead of a
            // reveal.
            LogIn(state => FreeChestTokens(state, 1, 3));
            FreeChestController button = FreeChestButton();
            button.OnClick();
            FreeChestUpgradePopupController popup = Window<FreeChestUpgradePopupController>(UILayer.POPUP, "2.2.1.1_FreeChestUpgrade");
            Frames(1);
            Assert.Contains("2.2.1.1_FreeChestUpgrade/_Image sprite=pf_icon_gold", Scene());

            // The accept button is read as the popup's third child so that it can be checked after
            // the popup closes.
            ButtonBaseController accept = popup.transform.GetChild(2).GetComponent<ButtonBaseController>();
            // Watching disables accept and destroys the popup. The popup == null check relies on
            // Unity's equality, which treats a destroyed object as null.
            popup.OnClickWatch();
            Assert.False(accept.Interactable);
            string text = Scene();
            Assert.True(popup == null);
            Assert.Contains("2.2.2_ChestOpening/_Chest sprite=gold_chest", text);
            Assert.Contains("pf_store_item_card/_Name text=\"Prince\"", text);
            Assert.Contains("FreeChestButton/_ChestsAnim clip=BtnFreeChestCooldown", text);
            // The regex also accepts 03:59:5x because some seconds may pass before the label is
            // read.
            Assert.Matches("FreeChestButton/_TimerController/_TimeLabel text=\"(04:00:00|03:59:5\\d)\"", text);
            Assert.Contains("ChestIcon0 sprite=pf_icon_free_chest_off", text);
            // While the button is cooling down, the tooltip tap does open one.
            button.GetComponent<OpenGlobalTooltipComponent>().OnClick();
            Assert.NotNull(GlobalTooltipController.CURRENT_TOOLTIP);

            // A freshly built button still reads the cooldown from the client, so a tap opens no
            // popup.
            ClearCanvas();
            button = FreeChestButton();
            button.OnClick();
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
        }

        [Fact]
        public void DeniedOrFailedUpgrades()
        {
            // In the default state the button is tapped twice. After the first reveal is finished
            // an upgrade popup is open, and denying it reveals the plain chest (Archer), leaving
            // exactly one popup.
            LogIn();
            FreeChestController button = FreeChestButton();
            button.OnClick();
            button.OnClick();
            Window<TreasureRevealController>(UILayer.POPUP, "2.2.2_ChestOpening").OnClickFinish();
            Window<FreeChestUpgradePopupController>(UILayer.POPUP, "2.2.1.1_FreeChestUpgrade").OnClickDeny();
            Assert.Contains("2.2.2_ChestOpening/_TreasureContainer/pf_store_item_card/_Name text=\"Archer\"", Scene());
            Assert.Equal(1, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));

            // The client logs in with two tokens, and then the server restarts with none left and
            // an expiry 60 seconds away. The client's view no longer matches the server's, and
            // watching in the upgrade popup ends with no popup open.
            LogIn(state => FreeChestTokens(state, 2, 3));
            button = FreeChestButton();
            Server.Restart(State(state =>
            {
                FreeChestTokens(state, 0, 3);
                state["products"][0]["tokens"]["expiresAt"] = ClientManager.Instance.GetUTCTime() + 60;
            }));
            button.OnClick();
            Window<FreeChestUpgradePopupController>(UILayer.POPUP, "2.2.1.1_FreeChestUpgrade").OnClickWatch();
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
        }

        [Fact]
        public void FreeChestWithNoTokensShowsOneChestReady()
        {
            // With the tokens object removed, the button counts one chest ready (Open01).
            LogIn(state => ((JObject)state["products"][0]).Remove("tokens"));
            FreeChestButton();
            string text = Scene();
            Assert.Contains("FreeChestButton/_OpenText", text);
            Assert.Contains("FreeChestButton/_ChestsAnim clip=BtnFreeChestOpen01", text);
        }

        [Fact]
        public void CoolingDownButtonRefreshesWhenTheTimerEnds()
        {
            // No tokens and an expiry one second ahead put the button into cooldown with a
            // 00:00:01 label. Sleeping 1100 ms passes the expiry with some margin, and one frame
            // lets the button refresh to one ready chest.
            LogIn(state =>
            {
                FreeChestTokens(state, 0, 0);
                state["products"][0]["tokens"]["expiresAt"] = ClientManager.Instance.GetUTCTime() + 1;
            });
            FreeChestButton();
            Assert.Contains("FreeChestButton/_TimerController/_TimeLabel text=\"00:00:01\"", Scene());
            Thread.Sleep(1100);
            Frames(1);
            string text = Scene();
            Assert.DoesNotContain("_TimerController", text);
            Assert.Contains("FreeChestButton/_ChestsAnim clip=BtnFreeChestOpen01", text);
        }
    }
}
