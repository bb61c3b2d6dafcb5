/*
 * Tests UEButtonGroup and UETabView: the starting selection, click selection, vetoes through
 * SetCheckConditionAction, clamping of currentIndex, Reset, and allowSwitchOff. Buttons come from
 * a helper that gives each the select node and title path the elements look for. Marked and Shown
 * turn selection and panel visibility into strings of 0 and 1 per index.
 */
using System.Linq;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class GroupTests : SceneTest {
        RectTransform canvas;

        public GroupTests() {
            canvas = Canvas();
            Events<CustomInputModule>();
        }

        /// <summary>A UEButton with an Image, a "select" node and "background/txt_title".</summary>
        UEButton Button(Transform parent, float x) {
            var rt = UI("Button", parent, x, 0);
            rt.gameObject.AddComponent<Image>();
            var b = rt.gameObject.AddComponent<UEButton>();
            b.selectNode = UI("select", rt);
            // The title sits under "background/txt_title", the path a plain UEButton looks for.
            UI("txt_title", UI("background", rt)).gameObject.AddComponent<Text>();
            return b;
        }

        /// <summary>
        /// One character per button: 1 when its select node is active.
        /// </summary>
        static string Marked(UEButton[] bs) => string.Concat(bs.Select(b => b.selectNode.gameObject.activeSelf ? "1" : "0"));
        static string Shown(UEContainer[] ps) => string.Concat(ps.Select(p => p.gameObject.activeSelf ? "1" : "0"));
        /// <summary>
        /// Canvas 0,0 is screen 400,300 on the 800×600 canvas.
        /// </summary>
        static void ClickAt(float x, float y = 0) { Click(new Vector2(400 + x, 300 + y)); }

        [Fact]
        public void ButtonGroupSelectsTheClickedButtonUnlessVetoed() {
            var group = UI("Group", canvas, 0, 0, 600, 100).gameObject.AddComponent<UEButtonGroup>();
            var buttons = new[] { Button(group.transform, -200), Button(group.transform, 0), Button(group.transform, 200) };
            Step();
            // The first button is selected by default after Start.
            Assert.Equal(0, group.currentIndex);
            Assert.Equal("100", Marked(buttons));
            ClickAt(200);
            Assert.Equal(2, group.currentIndex);
            Assert.Equal("001", Marked(buttons));
            int refused = -1;
            // The first callback decides whether an index may be chosen; the second receives a
            // refused index.
            group.SetCheckConditionAction(i => i != 1, i => refused = i);
            ClickAt(0);
            // Button 1 is refused, so the selection stays at 2 and the refused index is passed on.
            Assert.Equal(2, group.currentIndex);
            Assert.Equal(1, refused);
            ClickAt(-200);
            Assert.Equal("100", Marked(buttons));
        }

        [Fact]
        public void ButtonGroupClampsResetsAndSwitchesOff() {
            var group = UI("Group", canvas).gameObject.AddComponent<UEButtonGroup>();
            var buttons = new[] { Button(group.transform, -200), Button(group.transform, 0), Button(group.transform, 200) };
            // A group with no buttons reports -1.
            var empty = UI("Empty", canvas).gameObject.AddComponent<UEButtonGroup>();
            Step();
            Assert.Equal(-1, empty.currentIndex);
            // Out-of-range indices clamp: 7 becomes 2 here and -3 becomes 0 below.
            group.currentIndex = 7;
            Assert.Equal(2, group.currentIndex);
            Assert.Equal("001", Marked(buttons));
            // Reset goes back to the first button.
            group.Reset();
            Assert.Equal("100", Marked(buttons));
            group.currentIndex = -3;
            Assert.Equal(0, group.currentIndex);
            // With switch-off allowed, Reset selects nothing.
            group.allowSwitchOff = true;
            group.Reset();
            Assert.Equal(-1, group.currentIndex);
            Assert.Equal("000", Marked(buttons));
        }

        /// <summary>Two tabs grown to four before Start; the copies are moved apart by hand.</summary>
        [Fact]
        public void TabViewShowsTheClickedTabsPanel() {
            var tabs = UI("Tabs", canvas, 0, 0, 800, 400).gameObject.AddComponent<UETabView>();
            var bar = UI("ButtonGroup", tabs.transform, 0, 150).gameObject.AddComponent<UEContainer>();
            var pages = UI("ContainerGroup", tabs.transform, 0, -50).gameObject.AddComponent<UEContainer>();
            Button(bar.transform, -300).name = "Tab";
            // The title is removed so this tab has only an icon; it can still be clicked and
            // refused below.
            Object.DestroyImmediate(Button(bar.transform, -100).title.gameObject); // an icon tab
            UI("Panel", pages.transform).gameObject.AddComponent<UEContainer>();
            UI("Panel1", pages.transform).gameObject.AddComponent<UEContainer>();
            // Setting count before Start copies the first tab and the first panel, naming each
            // copy after the original with its index.
            tabs.count = 4;
            Assert.Equal("Tab_2,Tab_3", bar.transform.GetChild(2).name + "," + bar.transform.GetChild(3).name);
            Assert.Equal("Panel_3", pages.transform.GetChild(3).name);
            ((RectTransform)bar.transform.GetChild(2)).anchoredPosition = new Vector2(100, 0);
            ((RectTransform)bar.transform.GetChild(3)).anchoredPosition = new Vector2(300, 0);
            // Copies sit where the first tab is, which is why two of them were moved to 100 and
            // 300 first.
            Step();
            Assert.Equal("1000", Shown(tabs.panels));
            // Canvas 300,150 is screen 700,450, the fourth tab in the bar.
            ClickAt(300, 150);
            Assert.Equal(3, tabs.currentIndex);
            Assert.Equal("0001", Shown(tabs.panels));
            Assert.Equal("0001", Marked(tabs.buttons));
            // The selected tab's title is hidden, while the unselected first tab keeps its own.
            Assert.False(tabs.buttons[3].title.gameObject.activeSelf);
            Assert.True(tabs.buttons[0].title.gameObject.activeSelf);
            int refused = -1;
            // A veto refuses every index, so clicking the icon tab reports 1 and the panels stay
            // the same.
            tabs.SetCheckConditionAction(i => false, i => refused = i);
            ClickAt(-100, 150);
            Assert.Equal(1, refused);
            Assert.Equal("0001", Shown(tabs.panels));
        }

        [Fact]
        public void TabViewClampsAndSwitchesOff() {
            var tabs = UI("Tabs", canvas).gameObject.AddComponent<UETabView>();
            var bar = UI("ButtonGroup", tabs.transform).gameObject.AddComponent<UEContainer>();
            var pages = UI("ContainerGroup", tabs.transform).gameObject.AddComponent<UEContainer>();
            for (int i = 0; i < 3; i++) {
                Button(bar.transform, 0);
                UI("Panel", pages.transform).gameObject.AddComponent<UEContainer>();
            }
            // This view has a ButtonGroup but no ContainerGroup and is inactive.
            var none = UI("None", canvas).gameObject.AddComponent<UETabView>();
            UI("ButtonGroup", none.transform).gameObject.AddComponent<UEContainer>();
            none.gameObject.SetActive(false);
            // The count is refused and stays 0.
            none.count = 3;
            Assert.Equal(0, none.count);
            none.gameObject.SetActive(true);
            Step();
            // With no tabs the view selects nothing.
            Assert.Equal(-1, none.currentIndex);
            tabs.currentIndex = 9;
            Assert.Equal(2, tabs.currentIndex);
            Assert.Equal("001", Shown(tabs.panels));
            // Without switch-off, -1 clamps to the first panel.
            tabs.currentIndex = -1;
            Assert.Equal("100", Shown(tabs.panels));
            tabs.allowSwitchOff = true;
            tabs.Reset();
            Assert.Equal(-1, tabs.currentIndex);
            Assert.Equal("000", Shown(tabs.panels));
            Assert.Equal("000", Marked(tabs.buttons));
            // Nothing is logged, not even for the view that has no ContainerGroup.
            Assert.Equal("", log.ToString());
        }
    }
}
