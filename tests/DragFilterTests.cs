using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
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
        [InlineData(true, false, "click")]
        [InlineData(true, true, "begin drag end")]
        [InlineData(false, false, "begin drag end")]
        public void ElementDragPassesWithMarkerOrStandaloneModule(bool custom, bool marker, string expected) {
            if (custom) Events<CustomInputModule>(); else Events<StandaloneInputModule>();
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

        /// <summary>A scroll drag begun on an item ends its press: pointer up then, no click, no long press.</summary>
        [Fact]
        public void ScrollDragEndsThePressOnAnItem() {
            Events<CustomInputModule>();
            var sr = Scroll<ScrollRect>(Canvas(), 0);
            var rt = UI("Item", sr.content);
            rt.gameObject.AddComponent<Image>();
            var item = rt.gameObject.AddComponent<UEPanel>();
            item.AddPointerUpAction(() => seen.Add("up"));
            item.AddClickAction(() => seen.Add("click"));
            item.AddLongPressAction(() => seen.Add("long"), 0.5f);
            Step();
            Input.mousePosition = at;
            Input.SetMouseButton(0, true);
            Step(2);
            Input.mousePosition = at + new Vector2(0, 30);
            Step();
            Assert.Equal("up", string.Join(" ", seen));
            Step(6);
            Input.SetMouseButton(0, false);
            Step();
            Assert.Equal("up", string.Join(" ", seen));
            Assert.Equal(30, sr.content.anchoredPosition.y);
        }
    }
}
