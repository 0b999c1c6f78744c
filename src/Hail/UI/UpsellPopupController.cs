using System;
using BELNEZA.Client;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// Offers what the player is short of: to buy hard currency, for real money, or to pay with the
    /// other currency.
    /// </summary>
    public class UpsellPopupController : WindowController
    {
        public enum UpsellState
        {
            BuyHardCurrency,
            UseOtherCurrency
        }

        [SerializeField] private TextMeshProUGUI _Message;
        [SerializeField] private Animation _Animation;

        private UpsellState _state;
        private Action _onAccept;

        /// <summary>
        /// Shows the offer for the amount; the popup plays its opening clip when animate is set.
        /// </summary>
        public void Init(UpsellState state, bool animate, int amount, Action onAccept = null)
        {
            _state = state;
            _onAccept = onAccept;
            _Message.text = string.Format(LocalizationProvider.Localize("ID_UPSELL_" + state), amount);
            if (animate)
            {
                _Animation.Play();
            }
        }

        /// <summary>
        /// Buying hard currency is a purchase of the hard currency pack; otherwise the offer's
        /// callback runs. The popup closes either way.
        /// </summary>
        public void OnClickAccept()
        {
            if (_state == UpsellState.BuyHardCurrency)
            {
                ProductsManager.Instance.BuyProduct(ProductsManager.Instance.FilterByCategory(ProductsManager.ProductCategory.HARD_CURRENCY)[0], (err, response) => Close());
                return;
            }
            if (_onAccept != null)
            {
                _onAccept();
            }
            Close();
        }
    }
}
