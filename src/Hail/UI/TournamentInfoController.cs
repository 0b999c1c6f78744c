/*
 * Shows the player's progress in the current tournament: name, icon, a countdown to its end, one
 * pip per allowed win and loss, and the prizes for the current and next win counts. Awake caches
 * the tournament and its instance config from TournamentManager. Start checks the menu mode's last
 * match result, and after a win or loss it first shows the count one lower. Once the menu fade-in
 * event sets _fadeComplete, it animates the new pip and text. When the end time has passed, either
 * on enable or when the countdown runs out, the tournament is marked completed and an event is
 * broadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BELNEZA.Client;
using BELNEZA.Events;
using BELNEZA.Keystone;
using BELNEZA.Keystone.UI;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UI;

namespace Hail.UI
{
    public class TournamentInfoController : UIMonoBehaviour
    {
        /// <summary>
        /// Clip that animates the next-prize block after a win.
        /// </summary>
        private const string ANIM_NEXT_WIN = "TournamentsNextWinUpdate";

        [SerializeField] private TextMeshProUGUI _TournamentName;
        [SerializeField] private TimerWidgetController _TournamentTimer;

        [SerializeField] private Image _Icon;

        [SerializeField] private Animation _WinsAnim;
        [SerializeField] private UIAnimEventController _WinsAnimController;
        [SerializeField] private TextMeshProUGUI _Wins;
        [SerializeField] private TextMeshProUGUI _ProgressText;

        [SerializeField] private TextMeshProUGUI _CurrentCurrency;
        [SerializeField] private TextMeshProUGUI _CurrentCards;

        [SerializeField] private Animation _NextWinAnim;
        [SerializeField] private TextMeshProUGUI _NextCurrency;
        [SerializeField] private TextMeshProUGUI _NextCards;

        [SerializeField] private Transform _ProgressContainer;
        [SerializeField] private Transform _LossContainer;

        [SerializeField] private GameObject _CurrentGroup;
        [SerializeField] private GameObject _NextGroup;
        [SerializeField] private GameObject _PrizeGroup;
        [SerializeField] private TextMeshProUGUI _PrizeCurrency;
        [SerializeField] private TextMeshProUGUI _PrizeCards;
        

        /// <summary>
        /// Cached in Awake; it stays null when the manager has no tournament, and SetUpInfo checks
        /// for that.
        /// </summary>
        private BELNEZA.Client.Model.Tournament _tournament;
        private BELNEZA.Client.Model.TournamentConfig _tournamentConfig;

        private List<ProgressPipController> _progressPips = new List<ProgressPipController>();
        private List<TournamentLossPipController> _lossPips = new List<TournamentLossPipController>();

        /// <summary>
        /// Set by the fade-in event and never reset here; WaitForFadeIn polls it.
        /// </summary>
        private bool _fadeComplete;

        private void Awake()
        {
            if (TournamentManager.Instance == null || TournamentManager.Instance.Tournament == null)
            {
                return;
            }

            _tournament = TournamentManager.Instance.Tournament;
            _tournamentConfig = TournamentManager.Instance.GetTournamentConfigForCurrentInstance();
        }

        void Start()
        {
            HailMenuMode.Config config = GameModeManager.Instance.CurrentModeData as HailMenuMode.Config;

            // The stored values already include the last match, so they are adjusted below before
            // display.
            int oldWins = _tournament == null ? 0 : _tournament.Wins;
            int oldLosses = _tournament == null ? 0 : _tournament.Losses;

            bool animateWin = false;
            bool animateLoss = false;

            // Example: after a win the stored Wins is 3, so the view first shows 2 and the
            // animation then reveals 3.
            if (config != null && config.MatchResponse != null)
            {
                if (config.GameResults == HailGame.GameResults.PLAYER_WIN)
                {
                    oldWins--;
                    animateWin = true;
                }
                else if (config.GameResults == HailGame.GameResults.PLAYER_LOSS)
                {
                    oldLosses--;
                    animateLoss = true;
                }

                // Cleared so the same match result is not animated again the next time this view
                // starts.
                config.MatchResponse = null;
            }

            SetUpInfo(oldWins, oldLosses, animateWin, animateLoss);
        }

        private void OnEnable()
        {
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE, CompleteFadeIn);

            // Unity runs OnEnable before Start, so an end time that has already passed is marked
            // here before the timer is drawn.
            if (!IsTournamentActive())
            {
                OnTournamentExpired();
            }

            RefreshTimer();
        }

        private void OnDisable()
        {
            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE, CompleteFadeIn);
        }

        void SetUpInfo(int wins, int losses, bool animateWin, bool animateLoss)
        {
            if (_tournament == null)
            {
                return;
            }

            // The gamedata entry for the active tournament id supplies name, icon, MaxLosses and
            // MaxWins.
            BELNEZA.Client.Gamedata.TournamentData data = BELNEZA.Client.GamedataManager.Instance.Gamedata.TournamentData.FindByPK(_tournament.ActiveTournamentId);

            _TournamentName.text = LocalizationProvider.Localize(data.NameLocId);
            _Wins.text = wins.ToString();

            _Icon.sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/Tournaments/" + data.Icon);

            // One pip per allowed loss, with the first 'losses' pips shown filled. For example,
            // MaxLosses 3 with 1 loss gives one filled pip and two empty ones.
            for (int i = 0; i < data.MaxLosses; i++)
            {
                TournamentLossPipController pip = UIPrefabsManager.Load<TournamentLossPipController>("Hail/10.0_Tournament/LossPip", false, false, false);
                pip.transform.SetParent(_LossContainer, false);
                pip.ToggleIcon(i < losses);
                _lossPips.Add(pip);
            }

            _ProgressText.text = string.Format(LocalizationProvider.Localize("ID_TOURNAMENT_PROGRESS"), wins, data.MaxWins);

            // Same for wins: pips below 'wins' start full.
            for (int i = 0; i < data.MaxWins; i++)
            {
                ProgressPipController pip = UIPrefabsManager.Load<ProgressPipController>("Hail/10.0_Tournament/ProgressPip", false, false, false);
                pip.transform.SetParent(_ProgressContainer, false);
                pip.ToggleBar(i < wins);
                _progressPips.Add(pip);
            }

            RefreshTimer();

            SetUpCurrentPrize();
            SetUpNextPrize();

            if (animateWin)
            {
                // Holds the next-win clip on its first frame until the fade finishes and it is
                // played.
                _NextWinAnim.SampleAtTime(ANIM_NEXT_WIN, 0);

                StartCoroutine(WaitForFadeIn(() =>
                {
                    // The wins label switches to the stored count when the clip fires its
                    // "ChangeText" event, not at the start of the clip.
                    _WinsAnimController.RegisterCallback((string animEvent) =>
                    {
                        if (animEvent.Equals("ChangeText"))
                        {
                            _Wins.text = _tournament.Wins.ToString();
                        }
                    });
                    
                    _WinsAnim.Play();

                    // A completed tournament skips the next-prize clip, which matches
                    // SetUpNextPrize blanking those labels.
                    if (!_tournament.Completed)
                    {
                        _NextWinAnim.Play(ANIM_NEXT_WIN);
                    }

                    // The new win is the last one, so the index is Wins - 1. For example, Wins 3
                    // fills the third pip, and the progress text updates when the fill ends.
                    _progressPips[_tournament.Wins - 1].PlayFill(() =>
                    {
                        _ProgressText.text = string.Format(LocalizationProvider.Localize("ID_TOURNAMENT_PROGRESS"), _tournament.Wins, data.MaxWins);
                    });
                }));
            }
            else if (animateLoss)
            {
                StartCoroutine(WaitForFadeIn(() =>
                {
                    // Same indexing for losses: Losses 2 plays the second loss pip.
                    _lossPips[_tournament.Losses - 1].PlayLoss();
                })); 
            }
        }

        void RefreshTimer()
        {
            if (_TournamentTimer != null)
            {
                if (_tournamentConfig != null)
                {
                    if (IsTournamentActive())
                    {
                        // When the countdown ends, the tournament is marked expired and
                        // RefreshTimer runs again, which now takes the ended-label branch.
                        _TournamentTimer.Init(_tournamentConfig.EndTime, () =>
                        {
                            OnTournamentExpired();
                            RefreshTimer();
                        }, LocalizationProvider.Localize("ID_TOURNAMENT_TIMER_ENDS_IN_FORMAT"));
                    }
                    else
                    {
                        // An expired tournament and a missing config both show the same "has
                        // ended" label.
                        _TournamentTimer.TimeLabel.SetText(LocalizationProvider.Localize("ID_TOURNAMENT_MAIN_HAS_ENDED"));
                    }
                }
                else
                {
                    _TournamentTimer.TimeLabel.SetText(LocalizationProvider.Localize("ID_TOURNAMENT_MAIN_HAS_ENDED"));
                }
            }
        }

        private bool IsTournamentActive()
        {
            // Compared with the config's EndTime; a missing config counts as inactive.
            double now = BELNEZA.Client.ClientManager.Instance.GetUTCTime();

            if (_tournamentConfig != null)
            {
                return _tournamentConfig.EndTime > now;
            }

            return false;
        }

        private void OnTournamentExpired()
        {
            // The Completed guard means this tournament object broadcasts the event once, even
            // though both OnEnable and the timer can call here.
            if (_tournament != null && !_tournament.Completed)
            {
                _tournament.Completed = true;
                GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_CURRENT_TOURNAMENT_TIMER_ENDED);
            }
        }

        void SetUpCurrentPrize()
        {
            if (_CurrentCurrency == null || _CurrentCards == null)
            {
                return;
            }

            // Uses the chest for the current win count. When the tournament is completed, the same
            // chest fills the prize group, which replaces the current and next groups.
            ChestData chestData = TournamentManager.GetPrizeChestData(_tournament.GetData(), _tournament.Wins);

            if (chestData == null)
            {
                return;
            }

            _CurrentCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
            _CurrentCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;


            if (_tournament.Completed)
            {
                // All three groups must be assigned for the completed layout; otherwise only the
                // current labels are set.
                if (_CurrentGroup == null || _NextGroup == null || _PrizeGroup == null)
                {
                    return;
                }

                _CurrentGroup.SetActive(false);
                _NextGroup.SetActive(false);
                _PrizeGroup.SetActive(true);

                _PrizeCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
                _PrizeCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;
            }
        }

        void SetUpNextPrize()
        {
            if (_NextCurrency == null || _NextCards == null)
            {
                return;
            }

            // When completed, the next-prize labels are blanked and the clip is reset to its
            // start.
            if (_tournament.Completed)
            {
                _NextCurrency.text = string.Empty;
                _NextCards.text = string.Empty;

                _NextWinAnim.SampleAtTime(ANIM_NEXT_WIN, 0);

                return;
            }

            // Uses the chest for one more win than the current count.
            ChestData chestData = TournamentManager.GetPrizeChestData(_tournament.GetData(), _tournament.Wins + 1);

            if (chestData == null)
            {
                return;
            }
            _NextCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
            _NextCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;
        }

        void CompleteFadeIn()
        {
            _fadeComplete = true;
        }

        /// <summary>
        /// Checks the flag once per frame until the fade event has set it, then runs the callback.
        /// If the event never arrives, the callback never runs.
        /// </summary>
        IEnumerator WaitForFadeIn(Action onComplete)
        {
            // wait for fade to complete
            while (!_fadeComplete)
            {
                yield return null;
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
