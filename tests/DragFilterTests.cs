using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class DragFilterTests : SceneTest {
        static readonly Vector2 at = new Vector2(400, 300);
        readonly List<string> seen = new List<string>();

        static T Scroll<T>(Transform canvas, float x) where T : ScrollRect {
            var view = UI(typeof(T).Name, canvas, x, 0, 200, 200);
            var sr = view.gameObject.AddComponent<T>();
            sr.viewport = view;
            sr.horizontal = false;
            sr.content = UI("Content", view, 0, 0, 200, 400);
            return sr;
        }

        [Fact]
        public void DragMovesScrollRectAndLoopScrollRectContent() {
            Events<CustomInputModule>();
            var canvas = Canvas();
            var sr = Scroll<ScrollRect>(canvas, -200);
            sr.content.gameObject.AddComponent<Image>();
            var loop = Scroll<LoopScrollRect>(canvas, 200);
            var cell = UI("Cell", canvas, 0, 0, 200, 50);
            cell.gameObject.AddComponent<Image>();
            cell.gameObject.SetActive(false);
            loop.Cell = cell;
            loop.totalCount = 20;
            loop.RefillCells();
            sr.onValueChanged.AddListener(v => seen.Add("scroll"));
            loop.onValueChanged.AddListener(v => seen.Add("loop"));
            Step();
            float y0 = loop.content.anchoredPosition.y;
            Drag(new Vector2(200, 300), new Vector2(200, 340));
            Drag(new Vector2(600, 300), new Vector2(600, 330));
            Assert.Equal(40, sr.content.anchoredPosition.y);
            Assert.Equal(y0 + 30, loop.content.anchoredPosition.y);
            Assert.Equal("scroll loop", string.Join(" ", seen));
        }

        /// <summary>CustomInputModule drops an element's drag (the press stays a click) unless it has a UEDragHandler.</summary>
        [Theory]
        [InlineData(false, "click")]
        [InlineData(true, "begin drag click end")]
        public void ElementDragPassesOnlyWithMarker(bool marker, string expected) {
            Events<CustomInputModule>();
            var rt = UI("Panel", Canvas());
            rt.gameObject.AddComponent<Image>();
            var p = rt.gameObject.AddComponent<UEPanel>();
            if (marker) rt.gameObject.AddComponent<UEDragHandler>();
            p.AddBeginDragAction(() => seen.Add("begin"));
            p.AddDragAction(() => seen.Add("drag"));
            p.AddEndDragAction(() => seen.Add("end"));
            p.AddClickAction(() => seen.Add("click"));
            Step();
            Drag(at, at + new Vector2(20, 0));
            Assert.Equal(expected, string.Join(" ", seen));
        }
    }
}
