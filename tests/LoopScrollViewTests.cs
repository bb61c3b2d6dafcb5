using System.Collections.Generic;
using System.Linq;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UE.Tests.ScrollViewTests;

namespace UE.Tests {
    public class LoopScrollViewTests : SceneTest {
        UELoopScrollView view;
        LoopScrollRect scroll;
        readonly List<int> calls = new List<int>();
        readonly Dictionary<Transform, int> shown = new Dictionary<Transform, int>();

        void Looped(int count) {
            view = Build<UELoopScrollView>();
            scroll = view.scrollRect;
            view.isLoop = true;
            view.SetItemCall((cell, i) => { calls.Add(i); shown[cell] = i; });
            view.itemCount = count;
        }

        /// <summary>A looped list of 100, filled from 0 and moved to cell 50.</summary>
        [Fact]
        public void LoopedListFillsAndMovesToCell() {
            Looped(100);
            view.listItem = item;
            view.enableHorizontalScroll = false;
            Step();
            view.RefillCells();
            Assert.Equal(new[] { 0, 1, 2, 3 }, calls);
            Assert.Null(view.GetItem(10));
            view.MoveToIndex(50);
            Step(41);
            Assert.Equal(Enumerable.Range(0, 54), calls);
            var cell50 = shown.First(kv => kv.Value == 50).Key;
            Assert.Equal(Top(viewport), Top((RectTransform)cell50), 3);
            calls.Clear();
            view.RefreshCells();
            Assert.Equal(new[] { 50, 51, 52, 53 }, calls);
            view.ClearItem();
            Assert.Equal(0, content.childCount);
        }

        /// <summary>
        /// The offset is capped so the last screen is full, but not when the list is shorter than a
        /// screen, and dropped when both axes or neither scroll.
        /// </summary>
        [Theory]
        [InlineData(false, true, 100, 98, 96)]
        [InlineData(true, false, 100, 98, 95)]
        [InlineData(false, true, 100, 50, 50)]
        [InlineData(false, true, 3, 1, 1)]
        [InlineData(true, true, 100, 50, 0)]
        public void RefillOffsetIsCapped(bool horizontal, bool vertical, int count, int offset, int first) {
            Looped(count);
            view.listItem = item;
            scroll.horizontal = horizontal;
            scroll.vertical = vertical;
            view.RefillCells(offset);
            Assert.Equal(first, calls[0]);
        }

        /// <summary>Without listItem, Start keeps a Cell set on the scroll rect, or logs that there is none.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FillContentNeedsACell(bool cell) {
            Looped(10);
            scroll.Cell = cell ? item : null;
            Step();
            Assert.Equal(cell ? item : null, scroll.Cell);
            Assert.Equal(!cell, log.ToString().Contains("Error: List未设置初始列表项"));
        }
    }
}
