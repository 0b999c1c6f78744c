/*
 * Gives TabView its tab prefabs and first tab, then hears they are built.
 */
using System.Collections.Generic;

namespace BELNEZA.Keystone.UI
{
    public interface ITabViewDelegate
    {
        List<TabViewCell> GetTabs();

        int GetDefaultTab();

        void OnTabsSetup();
    }
}
