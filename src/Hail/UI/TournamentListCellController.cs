/*
 * One row in the tournament list. Init receives a gamedata tournament and its scheduled instance
 * config, then fills name, icon, entry fee and top prize. The row follows the clock: before
 * StartTime it counts down to the start, before EndTime it counts down to the end, and afterwards
 * the button is disabled with an ended label. Each countdown's expiry calls RefreshTimer again to
 * move to the next phase. A click uses the same time split to open an info popup before the start,
 * the join confirmation while running, and nothing after the end.
 */
using System;
using BELNEZA.Client;
using BELNEZA.Keystone;
using BELNEZA.Keystone.UI;
using BELNEZA.Client.Gamedata;
using BELNEZA.Client.Model;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Hail.UI
{
    public class TournamentListCellController : UIMonoBehaviour
    {
        /// <summary>
        /// Per-row data built by the list: the static tournament definition plus the scheduled
        /// instance.
        /// </summary>
        public class TournamentListCellConfig
        {
            public TournamentData Tournament;
            public TournamentConfig TournamentConfig;
        }

        [SerializeField] private ButtonBaseController _Button;
        [SerializeField] private TextMeshProUGUI _Name;
        [SerializeField] private Image _Icon;
        [SerializeField] private TextMeshProUGUI _TopPrizeCurrency;
        [SerializeField] private TextMeshProUGUI _TopPrizeCards;
        [SerializeField] private TextMeshProUGUI _EntryFee;

        [SerializeField] private TimerWidgetController _Timer;

        private TournamentListCellConfig _config;
        private Action<TournamentJoinConfig> _onJoin;

        /// <summary>
        /// May run before Init; both helpers return when no config has been set.
        /// </summary>
        private void OnEnable()
        {
            SetUpEntryFee();
            RefreshTimer();
        }

        public void Init(TournamentListCellConfig config, Action<TournamentJoinConfig> onJoin)
        {
            // Only Tournament is checked here. A missing TournamentConfig makes RefreshTimer and
            // OnClickCell return early later.
            if (config.Tournament == null)
            {
                return;
            }

            _config = config;
            _onJoin = onJoin;

            if (_Name != null)
            {
                _Name.text = LocalizationProvider.Localize(_config.Tournament.NameLocId);
            }

            if (_Icon != null)
            {
                _Icon.sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/Tournaments/" + _config.Tournament.Icon);
            }

            RefreshTimer();
            SetUpEntryFee();
            SetUpTopPrize();
        }

        void RefreshTimer()
        {
            if (_config == null || _config.TournamentConfig == null)
            {
                return;
            }

            double now = BELNEZA.Client.ClientManager.Instance.GetUTCTime();

            if (_Timer != null)
            {
                // Example: a future start gives a "starts in" countdown with an active button. A
                // past start with a future end gives an "ends in" countdown. Past both gives a
                // disabled button.
                if (_config.TournamentConfig.StartTime > now)
                {
                    SetButtonState(ButtonState.ACTIVE);
                    _Timer.Init(_config.TournamentConfig.StartTime, () =>
                    {
                        RefreshTimer();
                    }, LocalizationProvider.Localize("ID_TOURNAMENT_TIMER_STARTS_IN_FORMAT"));
                }
                else if (_config.TournamentConfig.EndTime > now)
                {
                    SetButtonState(ButtonState.ACTIVE);
                    _Timer.Init(_config.TournamentConfig.EndTime, () =>
                    {
                        RefreshTimer();
                    }, LocalizationProvider.Localize("ID_TOURNAMENT_TIMER_ENDS_IN_FORMAT"));
                }
                else
                {
                    SetButtonState(ButtonState.DISABLED);
                    _Timer.TimeLabel.SetText(LocalizationProvider.Localize("ID_TOURNAMENT_MAIN_HAS_ENDED"));
                }
            }
        }

        private void SetButtonState(ButtonState state)
        {
            if (_Button != null)
            {
                _Button.SetState(state, true);
            }
        }


        public void OnClickCell()
        {
            if (_config == null || _config.TournamentConfig == null)
            {
                return;
            }

            double now = BELNEZA.Client.ClientManager.Instance.GetUTCTime();

            if (_config.TournamentConfig.StartTime > now)
            {
                EventInfoPopupController eventInfo = WindowsManager.Open<EventInfoPopupController>("Hail/10.0_Tournament/10.1.2_TournamentInfo", UILayer.POPUP);
                eventInfo.Init(_config.TournamentConfig.GamedataID, _config.Tournament.NameLocId);
            }
            else if (_config.TournamentConfig.EndTime > now)
            {
                TournamentConfirmController confirmController = WindowsManager.Open<TournamentConfirmController>("Hail/10.0_Tournament/10.1.1_TournamentConfirm", UILayer.POPUP, false);
                // The list's join callback is passed unchanged to the confirmation popup.
                confirmController.Init(_config.Tournament, _config.TournamentConfig, _onJoin);
            }
            else
            {
                return;
            }
        }

        void SetUpEntryFee()
        {
            if (_EntryFee != null && _config != null)
            {
                _EntryFee.text = TournamentManager.GetEntryFeeText(_config.Tournament);
            }
        }

        void SetUpTopPrize()
        {
            // Uses the top prize chest at MaxWins. This method is called only from Init, after
            // _config is set.
            ChestData chestData = TournamentManager.GetPrizeChestData(_config.Tournament, _config.Tournament.MaxWins);

            if (chestData == null)
            {
                return;
            }

            _TopPrizeCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
            _TopPrizeCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;
        }
    }
}
