/*
 * Checks that the tab screen opens on its default tab and that its toggle-group buttons switch
 * only to tabs that exist. Reselecting a tab, pressing a button with no tab or pressing a
 * non-interactable button changes nothing. The test class registers itself as the TabView's
 * listener and records each change, so the tests can compare the exact sequence of tab changes.
 */
using System.Collections.Generic;
using System.Linq;
using BELNEZA.Keystone.UI;
using Hail.UI;
using UI;
using UnityEngine;
using Xunit;
using static Tests.Menu.GlobalWidgetsTests;

namespace Tests.Menu
{
    public class TabNavigationTests : ITabViewListener
    {
        /// <summary>
        /// One "previous&gt;current" entry per OnTabChange, in call order. The first change is
        /// recorded with -1 as the previous tab.
        /// </summary>
        private readonly List<string> _changes = new List<string>();

        void ITabViewListener.OnTabChange(int previousTab, int currentTab)
        {
            _changes.Add(previousTab + ">" + currentTab);
        }

        /// <summary>
        /// Builds a tab config whose only set field is the private _PrefabPath.
        /// </summary>
        private static TabViewCell Tab(string path)
        {
            TabViewCell cell = new TabViewCell();
            SetField(cell, "_PrefabPath", path);
            return cell;
        }

        [Fact]
        public void ScreenStartsOnTheDefaultTabAndItsButtonsSwitchTabsThatExist()
        {
            // Loaded inactive so that the tab configs, default tab, buttons and listener are all
            // in place before activation builds the first tab.
            UITabViewNavigationController screen = UIPrefabsManager.Load<UITabViewNavigationController>("Hail/Menu/TabScreen", startInactive: true);
            SetField(screen, "_TabConfigs", new List<TabViewCell> { Tab("Hail/Menu/ShopTab"), Tab("Hail/Menu/DeckTab") });
            SetField(screen, "_DefaultTab", 1);
            ButtonBaseToggleGroup group = BELNEZA.Keystone.Utils.FindGameObject("_TabButtons", screen.gameObject, true, false).GetComponent<ButtonBaseToggleGroup>();
            // Three buttons but only two tab configs, so Button2 has no tab to open.
            List<ButtonBaseController> buttons = Enumerable.Range(0, 3).Select(i => UIPrefabsManager.Load<ButtonBaseController>("Button" + i)).ToList();
            buttons.ForEach(b => b.transform.SetParent(group.transform, false));
            SetField(group, "_Buttons", buttons);
            // The listener is added before activation, so the switch to the default tab is
            // recorded as "-1>1".
            BELNEZA.Keystone.Utils.FindGameObject("_TabView", screen.gameObject, true, false).GetComponent<TabView>().AddListener(this);
            screen.gameObject.SetActive(true);
            EngineHost.RunFrame();

            string scene = EngineHost.DescribeScene();
            Assert.Contains("TabScreen/_TabView/DeckTab", scene);
            Assert.DoesNotContain("ShopTab", scene);
            Assert.Contains("_TabButtons/Button1/_Selected", scene);
            Assert.DoesNotContain("Button0/_Selected", scene);
            Assert.Equal(new[] { "-1>1" }, _changes);

            buttons[0].Press();
            scene = EngineHost.DescribeScene();
            Assert.Contains("TabScreen/_TabView/ShopTab", scene);
            Assert.DoesNotContain("DeckTab", scene);
            Assert.Contains("Button0/_Selected", scene);
            Assert.DoesNotContain("Button1/_Selected", scene);

            // Pressing the selected Button0 again, pressing Button2 with no tab and pressing the
            // disabled Button1 add no change. ShopTab stays open and Button0 stays selected.
            buttons[0].Press();
            buttons[2].Press();
            buttons[1].Interactable = false;
            buttons[1].Press();
            EngineHost.RunFrame();
            scene = EngineHost.DescribeScene();
            Assert.Equal(new[] { "-1>1", "1>0" }, _changes);
            Assert.Contains("ShopTab", scene);
            Assert.Contains("Button0/_Selected", scene);
            Assert.DoesNotContain("Button2/_Selected", scene);
            // Destroys the screen so it does not stay in the scene after the test.
            Object.Destroy(screen.gameObject);
        }
    }
}
