/*
 * Tests the tournament list, join confirm popup, upsell, draft card selection and post-match info
 * panel. RewardsTests.LogIn and State start the server from an edited state file. _joined gathers
 * every join config that the controllers pass to their join callback, and Count counts the scene
 * lines that contain a given text. Timer tests set a one-second timer, sleep just past it and step
 * frames so the UI refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELNEZA.Client;
using BELNEZA.Client.Gamedata;
using BELNEZA.Events;
using Hail;
using Hail.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Tests.Menu.GlobalWidgetsTests;
using static Tests.Menu.RewardsTests;

namespace Tests.Menu
{
    public class TournamentTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this list starts empty every time.
        /// </summary>
        private readonly List<TournamentJoinConfig> _joined = new List<TournamentJoinConfig>();

        /// <summary>
        /// Splits the scene text into lines and counts those containing the text. For example,
        /// Count(text, "_Button alpha=0.5") is 1 when one cell shows a dimmed button.
        /// </summary>
        private static int Count(string text, string line)
        {
            return text.Split('\n').Count(l => l.Contains(line));
        }

        /// <summary>
        /// Puts the list on the SCREEN layer with _joined.Add as its join callback. One frame lets
        /// it build its cells.
        /// </summary>
        private TournamentListController List()
        {
            TournamentListController list = UIPrefabsManager.Load<TournamentListController>("Hail/10.0_Tournament/TournamentList");
            WindowsManager.AddToCanvas(list.gameObject, UILayer.SCREEN);
            list.Init(_joined.Add);
            Frames(1);
            return list;
        }

        /// <summary>
        /// The cells are the children of the list's first grandchild, in list order.
        /// </summary>
        private static TournamentListCellController ListCell(TournamentListController list, int index)
        {
            return list.transform.GetChild(0).GetChild(0).GetChild(index).GetComponent<TournamentListCellController>();
        }

        /// <summary>
        /// The default state shows three tournaments: one running, one starting in two hours and
        /// one ended. Only one cell has a dimmed button.
        /// </summary>
        [Fact]
        public void ListShowsEachTournamentInItsPhaseAndTapsOpenItsPopup()
        {
            LogIn();
            TournamentListController list = List();
            string text = Scene();
            Assert.Equal(3, Count(text, "TournamentCell_Timer/_Name text="));
            Assert.Contains("TournamentCell_Timer/_Name text=\"Weekly Draft\"", text);
            Assert.Contains("TournamentCell_Timer/_Icon sprite=icon_royal_cup", text);
            Assert.Contains("_EntryFee text=\"<sprite=\"currency\" index=0>500\"", text);
            Assert.Contains("_EntryFee text=\"<sprite=\"currency\" index=1>100\"", text);
            Assert.Contains("_TopPrizeCurrency text=\"<sprite=\"currency\" index=0>1200\"", text);
            Assert.Contains("_TopPrizeCards text=\"<sprite=\"currency\" index=15>60\"", text);
            Assert.Equal(1, Count(text, "_Timer/_TimeLabel text=\"Ends in "));
            Assert.Matches("_Timer/_TimeLabel text=\"Starts in (02:00:00|01:59:5\\d)\"", text);
            Assert.Contains("_Timer/_TimeLabel text=\"Has ended\"", text);
            Assert.Equal(1, Count(text, "_Button alpha=0.5"));

            // Tapping the ended cell opens nothing, even after it is re-initialised with the
            // weekly_draft gamedata. The other two cells open the info popup and the confirm
            // popup.
            ListCell(list, 2).OnClickCell();
            ListCell(list, 2).Init(new TournamentListCellController.TournamentListCellConfig { Tournament = GamedataManager.Instance.Gamedata.TournamentData.FindByPK("weekly_draft") }, _joined.Add);
            ListCell(list, 2).OnClickCell();
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
            ListCell(list, 1).OnClickCell();
            Assert.Contains("10.1.2_TournamentInfo/_Description text=\"Three wins take the crown; one loss ends the run.\"", Scene());
            ListCell(list, 0).OnClickCell();
            Assert.Contains("10.1.1_TournamentConfirm/_Name text=\"Weekly Draft\"", Scene());
        }

        [Fact]
        public void EachTimerEndMovesItsCellOn()
        {
            // Tournament 0 ends and tournament 1 starts one second from now. After the timers run
            // out, the first joins the already-ended one (2 "Has ended"), and the second now shows
            // "Ends in".
            LogIn(state =>
            {
                state["tournaments"][0]["endsIn"] = 1;
                state["tournaments"][1]["startsIn"] = 1;
            });
            List();
            Thread.Sleep(1100);
            Frames(1);
            string text = Scene();
            Assert.Equal(2, Count(text, "_Timer/_TimeLabel text=\"Has ended\""));
            Assert.Equal(1, Count(text, "_Timer/_TimeLabel text=\"Ends in "));
        }

        /// <summary>
        /// Opens the confirm popup for a gamedata entry and the instance-th available tournament,
        /// with _joined.Add as its join callback.
        /// </summary>
        private TournamentConfirmController Confirm(string gamedataId, int instance)
        {
            TournamentConfirmController confirm = WindowsManager.Open<TournamentConfirmController>("Hail/10.0_Tournament/10.1.1_TournamentConfirm", UILayer.POPUP, false);
            confirm.Init(GamedataProvider.Gamedata.TournamentData.FindByPK(gamedataId), TournamentManager.Instance.GetAvailableTournaments()[instance], _joined.Add);
            return confirm;
        }

        /// <summary>
        /// Joining weekly_draft pays its fee (UseFreeTokens false), while royal_cup joins with a
        /// free entry. Both joins are recorded with their instance ids, and both popups close.
        /// </summary>
        [Fact]
        public void ConfirmShowsThePrizesAndJoinsAtOnceOrWithAFreeEntry()
        {
            LogIn();
            Confirm("weekly_draft", 0);
            string text = Scene();
            Assert.Contains("_Description text=\"Draft a deck of ten and win up to five battles.\"", text);
            Assert.Contains("_GuaranteedCurrency text=\"<sprite=\"currency\" index=0>100\"", text);
            Assert.Contains("_TopCards text=\"<sprite=\"currency\" index=15>40\"", text);
            Assert.Contains("_AtTopWins text=\"At 5 wins\"", text);
            Assert.Contains("_JoinText text=\"<sprite=\"currency\" index=0>500\"", text);
            Window<TournamentConfirmController>(UILayer.POPUP, "10.1.1_TournamentConfirm").OnClickJoin();
            Confirm("royal_cup", 1).OnClickJoin();

            Assert.Equal(new[] { ("weekly_draft_50", false), ("royal_cup_51", true) }, _joined.Select(j => (j.TournamentId, j.UseFreeTokens)));
            Assert.Equal(0, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));
        }

        [Fact]
        public void ShortOfACurrencyTheUpsellBuysNothingUnpaidOrJoinsWithTheOther()
        {
            // No free entry tokens and only 100 soft currency, so neither tournament can be joined
            // directly.
            LogIn(state =>
            {
                state["freeEntryTokens"] = new JObject();
                state["user"]["softCurrency"] = 100;
            });
            // Royal Cup needs gems, and accepting its upsell joins nothing. The premium balance
            // reads 40 and the upsell stays open as the only popup.
            Confirm("royal_cup", 1).OnClickJoin();
            Assert.Contains("4.3_Upsell/_Message text=\"You need 100 gems. Get more?\"", Scene());
            Window<UpsellPopupController>(UILayer.POPUP, "4.3_Upsell").OnClickAccept();
            Assert.Equal(40, ClientManager.Instance.UserStat.TotalPremiumCurrency);
            Assert.Equal(1, WindowsManager.GetWindowCountForLayer(UILayer.POPUP));

            // Weekly Draft costs 500 soft currency against the 100 held, so nothing is joined
            // until its upsell is accepted, which then joins weekly_draft_50.
            Confirm("weekly_draft", 0).OnClickJoin();
            Assert.Empty(_joined);
            Window<UpsellPopupController>(UILayer.POPUP, "4.3_Upsell").OnClickAccept();
            Assert.Equal("weekly_draft_50", _joined.Single().TournamentId);
        }

        /// <summary>
        /// Puts the card-select screen on the SCREEN layer. Init is given onComplete, which the
        /// tests use to see when the draft ends.
        /// </summary>
        private static TournamentCardSelectController Draft(Action onComplete)
        {
            TournamentCardSelectController draft = UIPrefabsManager.Load<TournamentCardSelectController>("Hail/10.0_Tournament/10.2_CardSelect");
            WindowsManager.AddToCanvas(draft.gameObject, UILayer.SCREEN);
            draft.Init(onComplete);
            return draft;
        }

        /// <summary>
        /// The option cards are the children of the screen's first child.
        /// </summary>
        private static TournamentCardController Option(TournamentCardSelectController draft, int index)
        {
            return draft.transform.GetChild(0).GetChild(index).GetComponent<TournamentCardController>();
        }

        [Fact]
        public void DraftPickWaitsForTheServerAndItsClipThenShowsTheNewOptions()
        {
            LogIn();
            // onComplete fails the test, because this draft must not finish.
            TournamentCardSelectController draft = Draft(() => Assert.Fail("not complete"));
            string text = Scene();
            Assert.Contains("_CardContainer/DraftCardContainer/_Card sprite=hog", text);
            Assert.Contains("_Slots/DeckSlot sprite=archer clip=DeckSlotUnlock", text);
            // Eight locked slots and "8 cards left" beside the existing loadout.
            Assert.Equal(8, Count(text, "DeckSlot sprite=pf_deck_slot_locked"));
            Assert.Contains("_CardsLeftText text=\"8 cards left\"", text);

            // Picking option 0 grows the loadout to three cards and drops the count to 7. The old
            // options stay on screen behind the invisible loading overlay, with no server-loading
            // overlay. After 10 frames the overlay is gone and every new option from the
            // tournament is shown.
            Option(draft, 0).OnClick();
            text = Scene();
            Assert.Equal(new[] { "knight", "archer", "prince" }, TournamentManager.Instance.Tournament.Loadout);
            Assert.Contains("_CardsLeftText text=\"7 cards left\"", text);
            Assert.Contains("_Card sprite=hog", text);
            Assert.Contains("Loading_INVISIBLE", text);
            Assert.DoesNotContain("Loading_SERVER", text);
            Frames(10);
            text = Scene();
            Assert.DoesNotContain("Loading_", text);
            foreach (string card in TournamentManager.Instance.Tournament.DraftCardOptions)
            {
                Assert.Contains("_CardContainer/DraftCardContainer/_Card sprite=" + card, text);
            }
        }

        [Fact]
        public void RefusedPickShowsTheOptionsAgainAndAFullOrCompletedTournamentEndsTheDraft()
        {
            LogIn();
            TournamentCardSelectController draft = Draft(null);
            // The server restarts with only "log" as the draft options while the client still
            // shows its own. The pick is not taken: the loadout stays at two cards and the hog
            // option is shown again.
            GameServer.Server.Restart(State(state => state["tournament"]["draftCardOptions"] = new JArray("log")));
            Option(draft, 1).OnClick();
            Frames(10);
            Assert.Equal(2, TournamentManager.Instance.Tournament.Loadout.Count);
            Assert.Contains("_CardContainer/DraftCardContainer/_Card sprite=hog", Scene());

            int completed = 0;
            // With nine knights already in the loadout, one pick fills the deck and calls
            // onComplete once.
            LogIn(state => state["tournament"]["loadout"] = new JArray(Enumerable.Repeat("knight", 9)));
            Option(Draft(() => completed++), 2).OnClick();
            Frames(10);
            Assert.Equal(1, completed);
            // A draft opened for a tournament already completed calls onComplete during Draft
            // itself, with no pick.
            LogIn(state => state["tournament"]["completed"] = true);
            Draft(() => completed++);
            Assert.Equal(2, completed);
        }

        /// <summary>
        /// The menu follows a match with that result, which the tournament already counts.
        /// </summary>
        private static TournamentInfoController Panel(HailGame.GameResults result, Action<JObject> change)
        {
            LogIn(change);
            // A GameModeManager is created so that, after one frame, CurrentModeData is a
            // HailMenuMode.Config that the panel reads. The manager object is destroyed once the
            // panel has had its frame.
            GameObject start = new GameObject("GameModeManager");
            start.AddComponent<GameModeManager>();
            Frames(1);
            HailMenuMode.Config config = (HailMenuMode.Config)GameModeManager.Instance.CurrentModeData;
            // Any non-null MatchResponse marks the menu as coming back from a match.
            config.MatchResponse = new object();
            config.GameResults = result;
            TournamentInfoController panel = UIPrefabsManager.Load<TournamentInfoController>("Hail/10.0_Tournament/TournamentInfo");
            WindowsManager.AddToCanvas(panel.gameObject, UILayer.SCREEN);
            Frames(1);
            UnityEngine.Object.Destroy(start);
            return panel;
        }

        [Fact]
        public void PanelDrawsTheBoardBeforeTheWonMatchThenFillsTheNewWinAfterTheFadeIn()
        {
            // Before the fade-in, the board shows the count without the new win: 1 win, "1/5
            // wins", one of five progress pips filled and one of three loss pips.
            TournamentInfoController panel = Panel(HailGame.GameResults.PLAYER_WIN, null);
            string text = Scene();
            Assert.Contains("TournamentInfo/_TournamentName text=\"Weekly Draft\"", text);
            Assert.Contains("TournamentInfo/_Wins text=\"1\"", text);
            Assert.Contains("_ProgressText text=\"1/5 wins\"", text);
            Assert.Equal((1, 5), (Count(text, "ProgressPip/_FillAnim pose=ProgressPipFill@0.25"), Count(text, "ProgressPip/_FillAnim pose=ProgressPipFill@")));
            Assert.Equal((1, 3), (Count(text, "LossPip/_LossAnim pose=TournamentLoss@0.25"), Count(text, "LossPip/_LossAnim pose=TournamentLoss@")));
            Assert.Contains("_CurrentCurrency text=\"<sprite=\"currency\" index=0>350\"", text);
            Assert.Contains("_NextCards text=\"<sprite=\"currency\" index=15>18\"", text);
            Assert.Contains("_TournamentTimer/_TimeLabel text=\"Ends in ", text);

            // No fill clip plays in the frames before ON_HAIL_MENU_FADE_IN_COMPLETE. After the
            // event, the pip fill and next-win clips start.
            Frames(3);
            Assert.DoesNotContain("clip=ProgressPipFill", Scene());
            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE);
            Frames(1);
            Assert.Contains("ProgressPip/_FillAnim clip=ProgressPipFill", Scene());
            Assert.Contains("_NextWinAnim clip=TournamentsNextWinUpdate", Scene());
            // The ChangeText animation event is raised by hand on the wins animation controller.
            // After it and 10 frames, the texts read 2 and "2/5 wins".
            BELNEZA.Keystone.Utils.FindGameObject("_WinsAnimController", panel.gameObject, false, false).GetComponent<UIAnimEventController>().OnAnimationEvent("ChangeText");
            Frames(10);
            Assert.Contains("TournamentInfo/_Wins text=\"2\"", Scene());
            Assert.Contains("_ProgressText text=\"2/5 wins\"", Scene());
        }

        [Fact]
        public void PanelPlaysTheNewLossAndShowsThePrizeOnceCompleted()
        {
            // A loss with two recorded losses and a completed tournament shows the prize group
            // instead of the current one. After the fade-in event it plays one loss clip and the
            // loss sound.
            Panel(HailGame.GameResults.PLAYER_LOSS, state =>
            {
                state["tournament"]["losses"] = 2;
                state["tournament"]["completed"] = true;
            });
            string text = Scene();
            Assert.Contains("_PrizeGroup", text);
            Assert.DoesNotContain("_CurrentGroup", text);
            Assert.Contains("_PrizeCards text=\"<sprite=\"currency\" index=15>12\"", text);
            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE);
            Frames(1);
            Assert.Equal(1, Count(Scene(), "LossPip/_LossAnim clip=TournamentLoss"));
            Assert.Contains("AudioManager sound=ui_tournamentloss", Scene());
        }

        [Fact]
        public void PanelWithNoCurrentTournamentShowsItHasEnded()
        {
            // With no current tournament, the panel clears MatchResponse and its timer reads "Has
            // ended".
            Panel(HailGame.GameResults.PLAYER_WIN, state => state["tournament"] = null);
            Assert.Null(((HailMenuMode.Config)GameModeManager.Instance.CurrentModeData).MatchResponse);
            Assert.Contains("_TournamentTimer/_TimeLabel text=\"Has ended\"", Scene());
        }

        [Fact]
        public void PanelCompletesTheTournamentOnceWhenItsTimeEnds()
        {
            int ended = 0;
            Action onEnded = () => ended++;
            // Counts ON_CURRENT_TOURNAMENT_TIMER_ENDED events while the panel's tournament ends
            // one second after login.
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_CURRENT_TOURNAMENT_TIMER_ENDED, onEnded);
            Panel(HailGame.GameResults.PLAYER_WIN, state => state["tournaments"][0]["endsIn"] = 1);
            Assert.False(TournamentManager.Instance.Tournament.Completed);
            Thread.Sleep(1100);
            Frames(3);
            // Unregistered before the assertions, so a failing assertion cannot leave the listener
            // registered. One event and a completed tournament show that the end is handled once.
            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_CURRENT_TOURNAMENT_TIMER_ENDED, onEnded);
            Assert.True(TournamentManager.Instance.Tournament.Completed);
            Assert.Equal(1, ended);
            Assert.Contains("_TournamentTimer/_TimeLabel text=\"Has ended\"", Scene());
        }
    }
}
