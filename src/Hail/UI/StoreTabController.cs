using UnityEngine;

namespace Hail.UI
{
    public class StoreController
    {
        public enum Section
        {
            HardCurrency,
            SoftCurrency
        }
    }

    /// <summary>
    /// The hub's store tab: one section shown at a time.
    /// </summary>
    public class StoreTabController : HubTabController
    {
        [SerializeField] private GameObject _HardCurrencySection;
        [SerializeField] private GameObject _SoftCurrencySection;

        /// <summary>
        /// One section is active for each Section value; any other value hides both.
        /// </summary>
        public void GoToSection(StoreController.Section section)
        {
            _HardCurrencySection.SetActive(section == StoreController.Section.HardCurrency);
            _SoftCurrencySection.SetActive(section == StoreController.Section.SoftCurrency);
        }
    }
}
