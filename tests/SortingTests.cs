/*
 * Checks how UEPanel and UEPage get a Canvas for draw order and clicks. With orderAdjust, a panel
 * gets an override-sorting Canvas above its parent canvas. With no adjustment, or with no parent
 * canvas, no Canvas is added. A page keeps a single Canvas whose order it reports and sets.
 */
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class SortingTests : SceneTest {
        [Fact]
        public void OrderAdjustLiftsAPanelAboveASiblingDrawnLater() {
            var canvas = Canvas(10);
            Events<CustomInputModule>();
            var panel = UI("Panel", canvas).gameObject;
            panel.AddComponent<Image>();
            var ue = panel.AddComponent<UEPanel>();
            ue.orderAdjust = 5;
            var later = UI("Later", canvas).gameObject;
            later.AddComponent<Image>();
            string hit = "";
            ue.AddClickAction(() => hit += "panel");
            // Later is added after the panel, so it draws above it; UEEmpty takes its click.
            later.AddComponent<UEEmpty>().AddClickAction(() => hit += "later");
            Step();
            var own = panel.GetComponent<Canvas>();
            Assert.True(own.overrideSorting);
            // The parent canvas order 10 plus orderAdjust 5.
            Assert.Equal(15, own.sortingOrder);
            Click(new Vector2(400, 300));
            // Both rects cover the click point, yet only the lifted panel gets it.
            Assert.Equal("panel", hit);
        }

        [Fact]
        public void NoCanvasIsAddedWithoutAdjustOrParentCanvas() {
            var flat = UI("Flat", Canvas(10)).gameObject.AddComponent<UEPanel>();
            var loose = UI("Loose", null).gameObject.AddComponent<UEPanel>();
            loose.orderAdjust = 5;
            Step();
            Assert.True(flat.GetComponent<Canvas>() == null);
            Assert.True(loose.GetComponent<Canvas>() == null);
        }

        /// <summary>The page's own Canvas still takes clicks.</summary>
        [Fact]
        public void APageKeepsOneCanvasAtItsOrder() {
            Events<CustomInputModule>();
            var page = UI("Page", Canvas(10)).gameObject.AddComponent<UEPage>();
            page.gameObject.AddComponent<Image>();
            int clicks = 0;
            page.AddClickAction(() => clicks++);
            Step();
            Assert.Equal(10, page.GetCanvasOrder());
            // A page with no parent canvas reports 0.
            Assert.Equal(0, UI("Loose", null).gameObject.AddComponent<UEPage>().GetCanvasOrder());
            page.SetCanvasOrder(20);
            page.SetCanvasOrder(30);
            Assert.Equal(30, page.GetCanvasOrder());
            // Two SetCanvasOrder calls still leave one Canvas.
            Assert.True(Assert.Single(page.GetComponents<Canvas>()).overrideSorting);
            Click(new Vector2(400, 300));
            Assert.Equal(1, clicks);
        }
    }
}
