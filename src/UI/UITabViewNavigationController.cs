/*
 * Connects a TabView to a toggle group of tab buttons. As the view's delegate it supplies the
 * serialized tabs and the default tab, and it turns button selections into tab changes. Awake
 * registers it with the view, and the buttons are initialised only after the view reports that its
 * tabs are set up.
 */
using UnityEngine;
using System.Collections.Generic;

using BELNEZA.Keystone.UI;
using BELNEZA.Keystone.Services;
using BELNEZA.Client.Player;

namespace UI
{
    public class UITabViewNavigationController : MonoBehaviour, ITabViewDelegate, ITabViewListener, IButtonBaseToggleGroupDelegate
    {
        [SerializeField] private TabView _TabView;
        [SerializeField] private List<TabViewCell> _TabConfigs;
        [SerializeField] private int _DefaultTab;

        [SerializeField] private ButtonBaseToggleGroup _TabButtons;

        #region life cycle
        void Awake()
        {
            _TabView.TabViewDelegate = this;
            _TabView.AddListener(this);
        }

        #endregion

        #region toggle group delegate
        public bool ValidateSelection(int index, ButtonBaseController button)
        {
            // Rejects buttons whose index has no matching tab, such as a fourth button when there
            // are three tabs.
            return index < _TabView.TabCount;
        }

        public void OnButtonSelected(int index, ButtonBaseController button)
        {
            // Reselecting the current tab does nothing.
            if (index == _TabView.CurrentTab)
            {
                return;
            }

            _TabView.SelectTab(index);
        }

        #endregion

        #region Tab view delegate
        public List<TabViewCell> GetTabs()
        {
            // Returns a new list on each call, so the view cannot add to or remove from the
            // serialized _TabConfigs.
            List<TabViewCell> tabs = new List<TabViewCell>();
            for (int i = 0; i < _TabConfigs.Count; i++)
            {
                tabs.Add(_TabConfigs[i]);
            }
            return tabs;
        }

        public int GetDefaultTab()
        {
            return _DefaultTab;
        }

        public void OnTabsSetup()
        {
            // Runs after the view builds its tabs, so the buttons start on the same default tab as
            // the view.
            _TabButtons.Init(this, _DefaultTab);
        }

        public void OnTabChange(int previousTab, int currentTab)
        {
        }
        #endregion

    }
}
