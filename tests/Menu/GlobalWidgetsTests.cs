/*
 * Holds the helpers both menu test classes share and tests the global widgets: callouts, tooltips,
 * the notifier queue, pulsing text and the aggro marker. Frames advances the engine with the given
 * input, Scene returns the text dump most asserts search, ClearCanvas empties the UI layers and
 * Window finds an open window by name. The tests rely on two stub rules: Destroy acts at once, and
 * a destroyed object equals null, so x == null straight after a close shows the object was
 * destroyed.
 */
using System.Linq;
using BELNEZA.Events;
using Hail;
using Hail.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Menu
{
    public class GlobalWidgetsTests
    {
        internal static void Frames(int count, Touch[] touches = null, bool mouseUp = false)
        {
            // The same touches and mouse-up flag go to each of the count frames; a count of zero
            // or less runs no frame.
            for (int i = 0; i < count; i++)
            {
                EngineHost.RunFrame(touches, mouseUp);
            }
        }

        internal static string Scene()
        {
            return EngineHost.DescribeScene();
        }

        /// <summary>
        /// Sets a serialized field, as Unity's deserializer does from a prefab.
        /// </summary>
        internal static void SetField(object target, string name, object value)
        {
            // With these flags GetField finds only non-public instance fields visible from the
            // runtime type, not private ones declared on a base class. A missing field gives null,
            // and SetValue then throws NullReferenceException.
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        internal static void ClearCanvas()
        {
            Transform canvas = WindowsManager.Instance.transform;
            // Every child of the canvas is treated as a layer. Each layer's children are visited
            // from the last down, so if destroying one removes it from the layer's list, the
            // indices still to visit stay valid.
            for (int layer = 0; layer < canvas.childCount; layer++)
            {
                for (int i = canvas.GetChild(layer).childCount - 1; i >= 0; i--)
                {
                    Object.Destroy(canvas.GetChild(layer).GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// The open window of that name on the layer.
        /// </summary>
        internal static T Window<T>(UILayer layer, string name) where T : Component
        {
            // The layer enum's value is used as the child index, so the canvas's children must be
            // in enum order. When several windows share the name, the first child wins.
            Transform layerObject = WindowsManager.Instance.transform.GetChild((int)layer);
            for (int i = 0; i < layerObject.childCount; i++)
            {
                if (layerObject.GetChild(i).name == name)
                {
                    return layerObject.GetChild(i).GetComponent<T>();
                }
            }
            return null;
        }

        [Fact]
        public void CalloutShowsOnTheDialogueLayerThenClosesAndCallsBack()
        {
            int completed = 0;
            // The x of 5000 is expected to be held to 540 while the y of -100 is kept. The
            // callback must not fire in the first three frames, but must fire once by frame
            // thirteen, when the callout is gone.
            GlobalCalloutsController.ShowCallout("Claimed!", Color.white, new Vector2(5000, -100), "Hail/0.0_Global/HudTextCallout", () => completed++);
            BaseCalloutController callout = GlobalCalloutsController.CurrentCallout;
            Assert.Contains("UICanvas/DIALOGUE/HudTextCallout/_Text text=\"Claimed!\"", Scene());
            Assert.Equal(new Vector2(540, -100), callout.RectTransform.anchoredPosition);

            Frames(3);
            Assert.Equal(0, completed);
            Frames(10);
            Assert.Equal(1, completed);
            Assert.True(callout == null);
        }

        [Fact]
        public void CalloutFormsPlaceTheirTextAndColour()
        {
            Color red = new Color(1, 0, 0);
            // The Vector3 form is expected to set the world position as given and to tint the text
            // of the first child.
            GlobalCalloutsController.ShowCallout("World", red, new Vector3(3, 4, 0));
            BaseCalloutController callout = GlobalCalloutsController.CurrentCallout;
            Assert.Equal(new Vector3(3, 4, 0), callout.transform.position);
            Assert.Equal(red, callout.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color);

            // Preset positions are anchored positions: TOP gives (0, 480) and MIDDLE gives zero.
            GlobalCalloutsController.ShowCallout("Top", GlobalCalloutsController.GetPresetPosition(GlobalCalloutsController.PresetPosition.TOP));
            Assert.Equal(new Vector2(0, 480), GlobalCalloutsController.CurrentCallout.RectTransform.anchoredPosition);
            Assert.Equal(Vector2.zero, GlobalCalloutsController.GetPresetPosition(GlobalCalloutsController.PresetPosition.MIDDLE));
        }

        [Fact]
        public void NewCalloutCutsTheCurrentOneShortUnlessOneAllowsMultiples()
        {
            int first = 0;
            // Showing a second callout is expected to end the first at once, with no frame run:
            // its callback fires and the first callout is destroyed.
            GlobalCalloutsController.ShowCallout("One", onComplete: () => first++);
            BaseCalloutController one = GlobalCalloutsController.CurrentCallout;
            GlobalCalloutsController.ShowCallout("Two");
            Assert.Equal(1, first);
            Assert.True(one == null);

            BaseCalloutController keep = GlobalCalloutsController.OpenCallout<BaseCalloutController>("Hail/0.0_Global/StickyCallout");
            // A callout flagged _AllowMultiple is expected to survive the next ShowCallout rather
            // than being cut short.
            keep._AllowMultiple = true;
            GlobalCalloutsController.ShowCallout(keep);
            GlobalCalloutsController.ShowCallout("Three");
            Assert.True(keep != null);
        }

        [Fact]
        public void CalloutWhosePrefabFailsToLoadStillCallsBack()
        {
            bool completed = false;
            // For an empty path the Resources stub gives null, and the callback is still expected
            // to have run before ShowCallout returns.
            GlobalCalloutsController.ShowCallout("Lost", string.Empty, () => completed = true);
            Assert.True(completed);
        }

        [Fact]
        public void StatsTooltipIsClampedWithItsArrowAndHidesOnInput()
        {
            GlobalTooltipController tooltip = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            // The 400 by 200 size feeds the expected numbers below: 340 is 540 less half the
            // width, and 340 plus the arrow's 660 makes 1000.
            tooltip.RectTransform.sizeDelta = new Vector2(400, 200);
            tooltip.Init("Hitpoints");
            GlobalTooltipController.ShowStatsTooltip(tooltip, new Vector3(10, 0, 0));

            Assert.Contains("UICanvas/DIALOGUE/StatsTooltip/_Text text=\"Hitpoints\"", Scene());
            Assert.Equal(new Vector2(340, 0), tooltip.RectTransform.anchoredPosition);
            Assert.Equal(new Vector2(660, 0), tooltip.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition);

            // A move of 0.5 is expected to leave the tooltip open, while a move of 2 hides it.
            Frames(1, new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0.5f, 0) } });
            Assert.True(tooltip != null);
            Frames(1, new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, 2) } });
            Assert.True(tooltip == null);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void StatsTooltipHidesOnTouchEndOrMouseRelease(bool touchEnded, bool mouseUp)
        {
            GlobalTooltipController tooltip = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            GlobalTooltipController.ShowStatsTooltip(tooltip, Vector3.zero);
            Frames(1);
            Assert.True(tooltip != null);
            // The mouse-up case passes no touches; the Input stub reports a release only for
            // button 0. Either way the tracked tooltip is also expected to be cleared.
            Frames(1, touchEnded ? new[] { new Touch { phase = TouchPhase.Ended } } : null, mouseUp);
            Assert.True(tooltip == null);
            Assert.Null(GlobalTooltipController.CURRENT_TOOLTIP);
        }

        [Fact]
        public void StatsTooltipFlipsAboveAPositiveOffsetAndReplacesTheCurrentOne()
        {
            GlobalTooltipController first = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            GlobalTooltipController.ShowStatsTooltip(first, Vector3.zero);
            GlobalTooltipController above = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            above.YOffset = 50;
            RectTransform arrow = above.transform.GetChild(1).GetComponent<RectTransform>();
            arrow.anchoredPosition = new Vector2(0, 20);
            // Showing a second stats tooltip is expected to destroy the first and make the new one
            // current. With a YOffset of 50 at y 2 it sits above the point at 250 (200 plus 50),
            // with its pivot moved to the bottom edge and its arrow's y mirrored from 20 to -20.
            GlobalTooltipController.ShowStatsTooltip(above, new Vector3(0, 2, 0));

            Assert.True(first == null);
            Assert.Same(above, GlobalTooltipController.CURRENT_TOOLTIP);
            Assert.Equal(new Vector2(0, 250), above.RectTransform.anchoredPosition);
            Assert.Equal(new Vector2(0.5f, 0), above.RectTransform.pivot);
            Assert.Equal(new Vector2(0, -20), arrow.anchoredPosition);

            GlobalTooltipController top = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            top.YOffset = 50;
            top.RectTransform.sizeDelta = new Vector2(200, 400);
            // A 400-high tooltip at y 9 is expected lower, at 560; 560 plus its height is 960.
            GlobalTooltipController.ShowStatsTooltip(top, new Vector3(0, 9, 0));
            Assert.Equal(new Vector2(0, 560), top.RectTransform.anchoredPosition);
        }

        [Fact]
        public void StaticTooltipIsNotTrackedAndClosesOnRequest()
        {
            GlobalTooltipController tooltip = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StaticTooltip");
            // A static tooltip sits on the layer it is given and is not the current stats tooltip,
            // so HideStatsTooltip leaves it alone and only CloseTooltip removes it.
            GlobalTooltipController.ShowStaticTooltip(tooltip, Vector3.zero, UILayer.POPUP);
            Assert.Contains("UICanvas/POPUP/StaticTooltip", Scene());
            GlobalTooltipController.HideStatsTooltip();
            Assert.True(tooltip != null);
            GlobalTooltipController.CloseTooltip(tooltip);
            Assert.True(tooltip == null);
        }

        [Fact]
        public void NotificationWaitsForItsModeThenPlaysAndLeavesTheQueue()
        {
            GlobalNotifierManager manager = new GameObject("Notifier").AddComponent<GlobalNotifierManager>();
            GlobalNotifierManager.AddNotification(new NotificationInfo { Icon = "Hail/CommonIcons/icon_gift", Text = "Gift!" });
            GlobalNotifierManager.AddNotification(new NotificationInfo { Icon = "Hail/CommonIcons/icon_chest", Text = "Chest!" });
            // Two notifications are queued, but none shows while frames run until the menu mode
            // reports ready; the first then shows at once, with no frame run.
            Frames(2);
            Assert.DoesNotContain("Global_NotifierTop", Scene());

            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_GAME_MODE_READY, GameModeManager.GameModeType.HailMenuMode);
            string scene = Scene();
            Assert.Contains("UICanvas/DIALOGUE/Global_NotifierTop/_NotifierAnim clip=Global_NotifierTop", scene);
            // Only the prefix is checked, since the Resources stub names each sprite after the
            // last part of its path, and this only shows that an icon from the queued paths is
            // set.
            Assert.Contains("_NotifierIcon sprite=icon_", scene);
            Assert.Contains("_NotifierText text=\"Gift!\"", scene);
            // Ten frames later the second notification is showing. After forty more the clip is
            // gone, and CleanUp then removes the notifier, so a new ready event brings nothing
            // back.
            Frames(10);
            Assert.Contains("_NotifierText text=\"Chest!\"", Scene());
            Assert.Contains("clip=Global_NotifierTop", Scene());

            Frames(40);
            Assert.DoesNotContain("clip=Global_NotifierTop", Scene());
            GlobalNotifierManager.CleanUp();
            Assert.DoesNotContain("Global_NotifierTop", Scene());
            GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_GAME_MODE_READY, GameModeManager.GameModeType.HailMenuMode);
            Assert.DoesNotContain("Global_NotifierTop", Scene());
            Object.Destroy(manager.gameObject);
        }

        [Fact]
        public void PulseTextShowsTheLatestTextWhenThePulseEnds()
        {
            PulseTextController pulse = UIPrefabsManager.Load<PulseTextController>("Hail/0.0_Global/PulseText");
            // A plain SetText takes effect at once. With the pulse flag the text is held at 10
            // during the pulse, and only the latest text, 12, appears when the pulse ends, so 11
            // is never shown.
            pulse.SetText("10");
            Assert.Equal("10", pulse.Text);
            pulse.SetText("11", true);
            Frames(2);
            pulse.SetText("12", true);
            Assert.Equal("10", pulse.Text);
            Assert.Contains("PulseText/_Animation clip=_Animation", Scene());
            Frames(10);
            Assert.Equal("12", pulse.Text);

            bool counted = false;
            // Counting from 0 to 100 is expected to show a value strictly between the two after
            // six frames, then reach 100 and call back within fifteen more.
            pulse.Animate(0, 100, () => counted = true, 0.5f, 0.1f);
            Frames(6);
            Assert.InRange(int.Parse(pulse.Text), 1, 99);
            Frames(15);
            Assert.Equal("100", pulse.Text);
            Assert.True(counted);
            Object.Destroy(pulse.gameObject);
        }

        [Fact]
        public void PulseLoopsUntilStoppedAndAnInactivePulseCallsBackAtOnce()
        {
            PulseTextController pulse = UIPrefabsManager.Load<PulseTextController>("Hail/0.0_Global/LoopText");
            pulse.PulseLoop();
            Frames(20);
            Assert.Contains("LoopText/_Animation clip=", Scene());
            // After Stop the animation is expected to show a fixed pose instead of a playing clip.
            pulse.Stop();
            Frames(1);
            Assert.Contains("LoopText/_Animation pose=", Scene());

            // On an inactive object PulseOnce is expected to call back at once rather than wait
            // for a pulse.
            pulse.gameObject.SetActive(false);
            bool completed = false;
            pulse.PulseOnce(() => completed = true);
            Assert.True(completed);
            Object.Destroy(pulse.gameObject);
        }

        [Fact]
        public void AggroMarkerFollowsTheHealthBarWhileShownAndReturnsToThePool()
        {
            new GameObject("FXPool").AddComponent<FXPoolManager>();
            UIPrefabsManager.Load<HailGame>("Hail/1.0_Battle/HailGame");
            GameObject unit = new GameObject("Unit");
            GameObject healthBar = new GameObject("HealthBarLocation");
            // The child keeps its local position on parenting, then gets its world position, so
            // the health bar sits at world (1, 2, 0).
            healthBar.transform.SetParent(unit.transform, false);
            healthBar.transform.position = new Vector3(1, 2, 0);
            HailAgro agro = unit.AddComponent<HailAgro>();
            Assert.DoesNotContain("_AgroUILayer/AggroTest", Scene());

            agro.StartAgro();
            Frames(1);
            Assert.Contains("HailGame/_AgroUILayer/AggroTest(Clone) clip=AggroTest(Clone)", Scene());
            Transform marker = HailGame.Instance.AgroUILayer.transform.GetChild(0);
            // Assert.Equal uses the stub's exact Vector3.Equals, so the computed y must come out
            // as the same float as 200.1f.
            Assert.Equal(new Vector3(100, 200.1f, 100), marker.position);
            // A second StartAgro keeps the marker for one more frame only; it is gone the frame
            // after.
            agro.StartAgro();
            Frames(1);
            Assert.Contains("_AgroUILayer/AggroTest", Scene());
            Frames(1);
            Assert.DoesNotContain("_AgroUILayer/AggroTest", Scene());

            Object.Destroy(unit);
            // Destroying the unit is expected to send the marker back under the FX pool rather
            // than destroy it, and the reference to it stays usable.
            Assert.Equal(FXPoolManager.Instance.transform, marker.parent);
        }
    }
}
