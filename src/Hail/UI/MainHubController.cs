using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// The menu's main window: one tab per hub screen, one of them shown.
    /// </summary>
    public class MainHubController : WindowController
    {
        public enum HubScreens
        {
            Home,
            Rewards
        }

        [SerializeField] private HubTabController _HomeTab;
        [SerializeField] private StoreTabController _RewardsTab;

        private HubScreens _currentScreen;

        private HubTabController GetTab(HubScreens screen)
        {
            return screen == HubScreens.Rewards ? _RewardsTab : _HomeTab;
        }

        /// <summary>
        /// Opens on the home screen.
        /// </summary>
        public void Init(HailMenuMode.Config config)
        {
            GoToTab(HubScreens.Home);
        }

        public void GoToTab(HubScreens screen)
        {
            _currentScreen = screen;
            foreach (HubScreens tab in System.Enum.GetValues(typeof(HubScreens)))
            {
                GetTab(tab).gameObject.SetActive(tab == screen);
            }
        }

        public T GetHubTabController<T>(HubScreens screen) where T : HubTabController
        {
            return GetTab(screen) as T;
        }

        public bool ShouldShowBarForCurrentScreen()
        {
            return GetTab(_currentScreen).ShowTopBar;
        }
    }

    /// <summary>
    /// A tab of the main hub. ShowTopBar keeps the top bar shown while it is the current screen.
    /// </summary>
    public class HubTabController : MonoBehaviour
    {
        public bool ShowTopBar;
    }
}
