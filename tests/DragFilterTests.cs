/*
 * Checks that CustomInputModule still lets a plain ScrollRect follow a drag, but turns a drag on a
 * UE element without a UEDragHandler into a plain click. seen records, in order, each callback
 * that fired.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class DragFilterTests : SceneTest {
        /// <summary>
        /// Screen centre, which is where a default UI element sits on the canvas.
        /// </summary>
        static readonly Vector2 at = new Vector2(400, 300);
        readonly List<string> seen = new List<string>();

        [Fact]
        public void DragMovesScrollRectContent() {
            Events<CustomInputModule>();
            // Canvas x -200 maps to screen x 200, where the drag starts.
            var view = UI("ScrollRect", Canvas(), -200, 0, 200, 200);
            var sr = view.gameObject.AddComponent<ScrollRect>();
            sr.viewport = view;
            sr.horizontal = false;
            sr.content = UI("Content", view, 0, 0, 200, 400);
            sr.content.gameObject.AddComponent<Image>();
            sr.onValueChanged.AddListener(v => seen.Add("scroll"));
            Step();
            Drag(new Vector2(200, 300), new Vector2(200, 340));
            // A 40-pixel drag up moves the vertical-only content by exactly 40 and raises
            // onValueChanged once.
            Assert.Equal(40, sr.content.anchoredPosition.y);
            Assert.Equal("scroll", string.Join(" ", seen));
        }

        /// <summary>CustomInputModule drops an element's drag without a UEDragHandler: the press stays a click.</summary>
        [Fact]
        public void ElementDragWithoutMarkerIsDropped() {
            Events<CustomInputModule>();
            var rt = UI("Panel", Canvas());
            rt.gameObject.AddComponent<Image>();
            var p = rt.gameObject.AddComponent<UEPanel>();
            p.AddBeginDragAction(() => seen.Add("begin"));
            p.AddDragAction(() => seen.Add("drag"));
            p.AddEndDragAction(() => seen.Add("end"));
            p.AddClickAction(() => seen.Add("click"));
            Step();
            Drag(at, at + new Vector2(20, 0));
            // None of the begin, drag or end actions fire; only the click does.
            Assert.Equal("click", string.Join(" ", seen));
        }
    }
}
