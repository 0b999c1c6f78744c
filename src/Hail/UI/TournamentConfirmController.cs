/*
 * Confirmation popup for joining a tournament. Init fills name, description, entry fee and the
 * prize texts for zero wins and for maximum wins, and looks up the entry product. OnClickJoin then
 * picks a payment path. A free entry joins at once with the free-token flag set. Too little
 * premium currency opens an upsell without joining. Too little soft currency opens an upsell that
 * joins through its callback. Otherwise it joins directly. Joining builds a TournamentJoinConfig,
 * hands it to the caller's callback and closes the window.
 */
using System;
using BELNEZA.Client;
using BELNEZA.Client.Gamedata;
using BELNEZA.Client.Model;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// Payload for the join callback: the ID of the chosen tournament instance config and whether
    /// free entry is used.
    /// </summary>
    public class TournamentJoinConfig
    {
        public string TournamentId;
        public bool UseFreeTokens;
    }

    public class TournamentConfirmController : WindowController
    {
        [SerializeField] private TextMeshProUGUI _Name;
        [SerializeField] private TextMeshProUGUI _Description;
        [SerializeField] private TextMeshProUGUI _GuaranteedCurrency;
        [SerializeField] private TextMeshProUGUI _GuaranteedCards;
        [SerializeField] private TextMeshProUGUI _TopCurrency;
        [SerializeField] private TextMeshProUGUI _TopCards;
        [SerializeField] private TextMeshProUGUI _AtNoWins;
        [SerializeField] private TextMeshProUGUI _AtTopWins;
        [SerializeField] private TextMeshProUGUI _JoinText;

        private TournamentData _tournament;
        private TournamentConfig _tournamentConfig;
        private Product _entryProduct;
        private Action<TournamentJoinConfig> _onJoin;

        /// <summary>
        /// A null tournament returns before any field is set, which leaves _entryProduct null so
        /// OnClickJoin does nothing.
        /// </summary>
        public void Init(TournamentData tournament, TournamentConfig tournamentConfig, Action<TournamentJoinConfig> onJoin)
        {
            if (tournament == null)
            {
                return;
            }

            _tournament = tournament;
            _tournamentConfig = tournamentConfig;
            _onJoin = onJoin;

            // Resolved once here; OnClickJoin returns early if this lookup produced null.
            _entryProduct = ProductsManager.Instance.GetProductById(_tournament.EntryProduct);

            if (_Name != null)
            {
                _Name.text = LocalizationProvider.Localize(tournament.NameLocId);
            }

            if (_Description != null)
            {
                _Description.text = LocalizationProvider.Localize(tournament.DescLocId);
            }

            SetUpEntryFee();
            SetUpGuaranteedPrizes();
            SetUpMaxPrizes();

            if (_AtNoWins != null)
            {
                // Both ends of the prize range use the same localized format: 0 wins here and
                // MaxWins below.
                _AtNoWins.text = string.Format(LocalizationProvider.Localize("ID_TOURNAMENT_CONFIRMATION_AT_WINS"), 0);
            }

            if (_AtTopWins != null)
            {
                _AtTopWins.text = string.Format(LocalizationProvider.Localize("ID_TOURNAMENT_CONFIRMATION_AT_WINS"), _tournament.MaxWins);
            }
        }

        public void OnClickJoin()
        {
            if (_entryProduct == null)
            {
                return;
            }

            // The lambda below captures this local, so setting it before joinAction runs changes
            // what the config receives.
            bool useFreeTokens = false;

            // Shared join step. The callback is optional, but the window closes either way.
            Action joinAction = () => {
                if (_onJoin != null)
                {
                    TournamentJoinConfig config = new TournamentJoinConfig();
                    // Uses the instance config's ID, not the gamedata tournament's.
                    config.TournamentId = _tournamentConfig.ID;
                    config.UseFreeTokens = useFreeTokens;
                    _onJoin(config);
                }

                Close();
            };

            if (TournamentManager.HasFreeEntry(_tournament))
            {
                // join with free entry!
                useFreeTokens = true;
                joinAction();
            }
            else if (_entryProduct.GenericProductCurrencyType == BELNEZA.Client.Consumables.Types.HardCurrency && BELNEZA.Client.ClientManager.Instance.UserStat.TotalPremiumCurrency < _entryProduct.Price)
            {
                // buy ocs!
                UpsellPopupController upsell = WindowsManager.Open<UpsellPopupController>("Hail/4.0_Store/4.3_Upsell", UILayer.POPUP);
                // This branch never calls joinAction, so the player must press Join again after
                // buying.
                upsell.Init(UpsellPopupController.UpsellState.BuyHardCurrency, false, (int)_entryProduct.Price);
            }
            else if (_entryProduct.GenericProductCurrencyType == BELNEZA.Client.Consumables.Types.SoftCurrency && (int)BELNEZA.Client.ClientManager.Instance.UserStat.SoftCurrency < _entryProduct.Price)
            {
                // buy cc!
                UpsellPopupController upsell = WindowsManager.Open<UpsellPopupController>("Hail/4.0_Store/4.3_Upsell", UILayer.POPUP);
                // joinAction is passed as the upsell's callback, so the join happens only if the
                // popup invokes it.
                upsell.Init(UpsellPopupController.UpsellState.UseOtherCurrency, false, (int)_entryProduct.Price, () =>
                {
                    joinAction();
                });
            }
            else
            {
                joinAction();
            }
        }

        void SetUpEntryFee()
        {
            if (_JoinText != null)
            {
                _JoinText.text = TournamentManager.GetEntryFeeText(_tournament);
            }
        }

        void SetUpGuaranteedPrizes()
        {
            // Both labels must be assigned; otherwise the guaranteed prize stays unset.
            if (_GuaranteedCurrency == null || _GuaranteedCards == null)
            {
                return;
            }

            // Uses the prize chest at zero wins, the lowest tier.
            ChestData chestData = TournamentManager.GetPrizeChestData(_tournament, 0);

            if (chestData == null)
            {
                return;
            }

            // Each label is a TextMeshPro sprite tag from the "currency" sprite asset followed by
            // the amount.
            _GuaranteedCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
            _GuaranteedCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;
        }

        void SetUpMaxPrizes()
        {
            if (_TopCurrency == null || _TopCards == null)
            {
                return;
            }

            // Same layout as the guaranteed prize, but uses the chest at MaxWins.
            ChestData chestData = TournamentManager.GetPrizeChestData(_tournament, _tournament.MaxWins);

            if (chestData == null)
            {
                return;
            }

            _TopCurrency.text = string.Format("<sprite=\"currency\" index={0}>", 0) + chestData.SoftCurrency;
            _TopCards.text = string.Format("<sprite=\"currency\" index={0}>", 15) + chestData.TotalCards;
        }
    }
}
