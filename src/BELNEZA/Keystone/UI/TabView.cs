/*
 * Shows one of several tab pages: at Start it loads each tab prefab the delegate names under this
 * object, shows the default tab, then tells the delegate setup is done. SelectTab activates only
 * the chosen page and tells every listener of the move.
 */
using System.Collections.Generic;
using Hail.UI;
using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    public class TabView : MonoBehaviour
    {
        private readonly List<GameObject> _tabs = new List<GameObject>();
        private readonly List<ITabViewListener> _listeners = new List<ITabViewListener>();

        public ITabViewDelegate TabViewDelegate { private get; set; }

        public int TabCount
        {
            get { return _tabs.Count; }
        }

        /// <summary>
        /// -1 until the tabs are built.
        /// </summary>
        public int CurrentTab { get; private set; } = -1;

        void Start()
        {
            foreach (TabViewCell cell in TabViewDelegate.GetTabs())
            {
                GameObject tab = UIPrefabsManager.Load(cell.PrefabPath, false, true, true, false);
                tab.transform.SetParent(transform, false);
                _tabs.Add(tab);
            }
            // Selecting comes before OnTabsSetup, so listeners added before Start hear the first
            // change with previous -1.
            SelectTab(TabViewDelegate.GetDefaultTab());
            TabViewDelegate.OnTabsSetup();
        }

        public void AddListener(ITabViewListener listener)
        {
            _listeners.Add(listener);
        }

        public void SelectTab(int index)
        {
            // Listeners are told even when index equals the current tab; an index outside the
            // range hides every page.
            int previous = CurrentTab;
            for (int i = 0; i < _tabs.Count; i++)
            {
                _tabs[i].SetActive(i == index);
            }
            CurrentTab = index;
            foreach (ITabViewListener listener in _listeners)
            {
                listener.OnTabChange(previous, index);
            }
        }
    }
}
