/*
 * Tests the grid, vertical and looped scroll views that Build makes: filling from a template, item
 * counts, paddings, axis anchoring, cell size and moving to an item. Build stores the viewport,
 * content and item rects in static fields. Top, Names and LoopScrollViewTests read these fields,
 * so each Build replaces them for what follows. Make calls Build through reflection, which lets
 * one Theory run on each view type with dynamic member access.
 */
using System;
using System.Linq;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests {
    public class ScrollViewTests : SceneTest {
        /// <summary>
        /// Shared across test classes and overwritten by each Build. This only works because
        /// SceneTest's assembly attribute runs tests one at a time.
        /// </summary>
        internal static RectTransform viewport, content, item;

        /// <summary>
        /// List (500 x 400, Image, scroll rect, T) > Viewport (stretched) > Content (pivot top left,
        /// a grid or vertical group, a fitter); the Item template (120 x 100, Image) inactive beside
        /// the viewport, or active inside the content.
        /// </summary>
        public static T Build<T>(bool inContent = false) where T : UEContainer {
            var root = UI("List", Canvas(), 0, 0, 500, 400);
            root.gameObject.AddComponent<Image>();
            var view = root.gameObject.AddComponent<T>();
            // Reuses a ScrollRect already on the root after T is added; otherwise it adds one.
            var scroll = root.GetComponent<ScrollRect>() ?? root.gameObject.AddComponent<ScrollRect>();
            viewport = UI("Viewport", root, 0, 0, 0, 0);
            viewport.anchorMin = Vector2.zero;
            viewport.anchorMax = Vector2.one;
            content = UI("Content", viewport, 0, 0, 0, 0);
            content.anchorMin = content.pivot = new Vector2(0, 1);
            content.anchorMax = Vector2.one;
            // Only the vertical view gets a VerticalLayoutGroup; the grid and loop views get a
            // grid.
            if (view is UEScrollView_Vertical) content.gameObject.AddComponent<VerticalLayoutGroup>();
            else content.gameObject.AddComponent<GridLayoutGroup>();
            content.gameObject.AddComponent<ContentSizeFitter>();
            scroll.viewport = viewport;
            scroll.content = content;
            item = UI("Item", inContent ? content : root, 0, 0, 120, 100);
            item.gameObject.AddComponent<Image>();
            item.gameObject.SetActive(inContent);
            // Looping is turned off here, and LoopScrollViewTests turns it back on itself.
            if (view is UELoopScrollView loop) loop.isLoop = false;
            return view;
        }

        static dynamic Make(Type type, bool inContent) => typeof(ScrollViewTests).GetMethod("Build").MakeGenericMethod(type).Invoke(null, new object[] { inContent });

        /// <summary>Screen height of a rect's top edge.</summary>
        internal static float Top(RectTransform rt) {
            float y = rt.rect.yMax;
            // Adds each ancestor's local y to the rect's top. This ignores scale and rotation,
            // which none of these rects have.
            for (Transform t = rt; t != null; t = t.parent) y += t.localPosition.y;
            return y;
        }

        /// <summary>
        /// Lists the children in order and marks an inactive one with a trailing dash.
        /// </summary>
        static string Names() => string.Join(",", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject).Select(g => g.name + (g.activeSelf ? "" : "-")));

        /// <summary>A three-column grid of five items moved to item 3 and back to item 0.</summary>
        [Fact]
        public void GridListFillsAndMovesToItems() {
            var view = Build<UEScrollView>();
            CatchSounds();
            view.listItem = item.gameObject;
            view.soundKey = "tick";
            view.enableHorizontalScroll = false;
            view.enableVerticalScroll = true;
            view.spacing = new Vector2(10, 10);
            view.layoutLeftPadding = view.layoutRightPadding = view.layoutUpPadding = 10;
            view.columnCount = 3;
            view.itemCount = 5;
            Step();
            Assert.Equal("item0,item1,item2,item3,item4", Names());
            // The 500 px width loses 10 + 10 layout padding and two 10 px gaps: (480 − 20) / 3 ≈
            // 153.3 per column.
            Assert.Equal((480 - 20) / 3f, view.layoutGroup.cellSize.x, 3);
            // Five items in three columns make two rows: top padding 10, two 100 px rows and one
            // 10 px gap, with no bottom padding.
            Assert.Equal(10 + 2 * 100 + 10, content.rect.height);
            view.moveToIndex(3);
            // moveToIndex waits for the frame, so the content has not moved before Step.
            Assert.Equal(0, content.anchoredPosition.y);
            Step();
            Assert.Equal(Top(viewport), Top((RectTransform)view.GetItem(3).transform), 3);
            view.scrollviewMoveSound = "swish";
            view.moveToIndex(0);
            Step();
            Assert.Equal(Top(viewport), Top((RectTransform)view.GetItem(0).transform), 3);
            Assert.Equal("tick,swish", sounds);
        }

        /// <summary>A vertical list of six items dragged up through the input module.</summary>
        [Fact]
        public void VerticalListFillsAndScrollsByDrag() {
            var view = Build<UEScrollView_Vertical>();
            Events<CustomInputModule>();
            CatchSounds();
            view.listItem = item.gameObject;
            view.soundKey = "tick";
            view.enableHorizontalScroll = false;
            view.enableVerticalScroll = true;
            view.spacing = 10;
            view.layoutUpPadding = 10;
            view.itemCount = 6;
            Step();
            Assert.Equal("item0,item1,item2,item3,item4,item5", Names());
            // Six 100 px items, five 10 px gaps and top padding 10 give 660.
            Assert.Equal(10 + 6 * 100 + 5 * 10, content.rect.height);
            // Item 1's top is 10 padding + 100 + 10 gap = 120 below the viewport top.
            Assert.Equal(Top(viewport) - 120, Top((RectTransform)view.GetItem(1).transform));
            // Dragging up 30 px from a point inside the list, which spans 100 to 500 vertically,
            // moves the content y by exactly 30.
            Drag(new Vector2(400, 450), new Vector2(400, 480));
            Assert.Equal(30, content.anchoredPosition.y);
            view.scrollviewMoveSound = "swish";
            Drag(new Vector2(400, 450), new Vector2(400, 460));
            Assert.Equal("tick,swish", sounds);
        }

        /// <summary>
        /// Growing appends active copies of the hidden template (or bare rects without one), a
        /// negative count does nothing, shrinking drops the last children and stops at the
        /// template.
        /// </summary>
        [Theory]
        [InlineData(typeof(UEScrollView))]
        [InlineData(typeof(UEScrollView_Vertical))]
        [InlineData(typeof(UELoopScrollView))]
        public void ItemCountKeepsOrderAndTemplate(Type type) {
            dynamic view = Make(type, true);
            item.gameObject.SetActive(false);
            // The template in the content still counts as one item after being hidden.
            Assert.Equal(1, view.itemCount);
            // Grown with no listItem set, so item1 is a bare rect, as the Image check on child 1
            // shows.
            view.itemCount = 2;
            view.listItem = view is UELoopScrollView ? (dynamic)item : item.gameObject;
            view.itemCount = 4;
            // A negative count leaves the four children as they are.
            view.itemCount = -1;
            Assert.Equal("Item-,item1,item2,item3", Names());
            Assert.Null(content.GetChild(1).GetComponent<Image>());
            Assert.NotNull(content.GetChild(3).GetComponent<Image>());
            Assert.Same(content.GetChild(3).gameObject, view.GetItem(3));
            Assert.Null(view.GetItem(4));
            Assert.Null(view.GetItem(-1));
            view.itemCount = 0;
            // Shrinking to zero removes every child except the template.
            Assert.Equal("Item-", Names());
        }

        /// <summary>
        /// Viewport paddings are insets of the viewport, layout paddings the group's; in a grid each
        /// refits the cells along the fixed count's axis.
        /// </summary>
        [Theory]
        [InlineData(typeof(UEScrollView))]
        [InlineData(typeof(UEScrollView_Vertical))]
        [InlineData(typeof(UELoopScrollView))]
        public void PaddingsSetWhatTheyNameAndRefit(Type type) {
            dynamic view = Make(type, false);
            var grid = content.GetComponent<GridLayoutGroup>();
            void Check(Action set, float size, bool across) {
                set();
                if (grid != null) Assert.Equal(size, across ? grid.cellSize.x : grid.cellSize.y, 3);
            }
            // Two columns, so each horizontal padding change is split in two.
            if (grid != null) view.columnCount = 2;
            // Each step takes from the 500 px width: 490, then 470, 469 and 467, halved per
            // column.
            Check(() => view.leftPadding = 10, 490 / 2f, true);
            Check(() => view.rightPadding = 20, 470 / 2f, true);
            Check(() => view.layoutLeftPadding = 1, 469 / 2f, true);
            Check(() => view.layoutRightPadding = 2, 467 / 2f, true);
            if (grid != null) {
                // Four rows; a negative column count afterwards does not clear the row count.
                view.rowCount = 4;
                view.columnCount = -1;
                Assert.Equal(4, view.rowCount);
            }
            // The 400 px height goes down through 370, 330, 327 and 323, split over four rows.
            Check(() => view.upPadding = 30, 370 / 4f, false);
            Check(() => view.downPadding = 40, 330 / 4f, false);
            Check(() => view.layoutUpPadding = 3, 327 / 4f, false);
            Check(() => view.layoutDownPadding = 4, 323 / 4f, false);
            // Viewport paddings end up as offsets: left 10, bottom 40, right −20, top −30.
            Assert.Equal(new Vector2(10, 40), viewport.offsetMin);
            Assert.Equal(new Vector2(-20, -30), viewport.offsetMax);
            var pad = content.GetComponent<LayoutGroup>().padding;
            Assert.Equal((1, 2, 3, 4), (pad.left, pad.right, pad.top, pad.bottom));
            if (grid != null) {
                view.rowCount = 0;
                // Zero rows leaves the grid without a fixed count.
                Assert.Equal(GridLayoutGroup.Constraint.Flexible, grid.constraint);
            }
        }

        /// <summary>
        /// A scrolling axis pins the content to the left or top and fits it; the other stretches it
        /// with no offsets, unfitted.
        /// </summary>
        [Theory]
        [InlineData(typeof(UEScrollView))]
        [InlineData(typeof(UEScrollView_Vertical))]
        [InlineData(typeof(UELoopScrollView))]
        public void ScrollAxesReanchorAndFitContent(Type type) {
            dynamic view = Make(type, true);
            var fitter = content.GetComponent<ContentSizeFitter>();
            var grid = content.GetComponent<GridLayoutGroup>();
            // With one item in the content, the fitted width is one 120 px cell, and the
            // unscrolled height stretches to the 400 px viewport.
            if (grid != null) grid.cellSize = new Vector2(120, 100);
            // Set beforehand to show what the axis switch keeps: 5 on the left stays, while the
            // vertical offsets go to 0.
            content.offsetMin = new Vector2(5, 5);
            content.offsetMax = new Vector2(-5, -5);
            view.enableHorizontalScroll = true;
            view.enableVerticalScroll = false;
            Assert.Equal((new Vector2(0, 0), new Vector2(0, 1)), (content.anchorMin, content.anchorMax));
            Assert.Equal(new Vector2(5, 0), content.offsetMin);
            Assert.Equal((ContentSizeFitter.FitMode.PreferredSize, ContentSizeFitter.FitMode.Unconstrained), (fitter.horizontalFit, fitter.verticalFit));
            Step();
            Assert.Equal((120f, 400f), (content.rect.width, content.rect.height));
            view.enableHorizontalScroll = false;
            view.enableVerticalScroll = true;
            Assert.Equal((new Vector2(0, 1), new Vector2(1, 1)), (content.anchorMin, content.anchorMax));
            // The horizontal axis, now stretched, loses its offsets.
            Assert.Equal(0, content.offsetMin.x);
            Assert.Equal(0, content.offsetMax.x);
            Assert.Equal((ContentSizeFitter.FitMode.Unconstrained, ContentSizeFitter.FitMode.PreferredSize), (fitter.horizontalFit, fitter.verticalFit));
            Assert.Equal((false, true), ((bool)view.scrollRect.horizontal, (bool)view.scrollRect.vertical));
        }

        /// <summary>The template's size comes back, refitted on the fixed axis unless looped.</summary>
        [Theory]
        [InlineData(typeof(UEScrollView))]
        [InlineData(typeof(UELoopScrollView))]
        public void CellSizeFromTemplate(Type type) {
            dynamic view = Make(type, false);
            view.listItem = view is UELoopScrollView ? (dynamic)item : item.gameObject;
            var grid = content.GetComponent<GridLayoutGroup>();
            // Overwritten first so the check proves the size comes from the template.
            grid.cellSize = new Vector2(50, 50);
            view.SetCellSizeToListItemOrigin();
            Assert.Equal(new Vector2(120, 100), grid.cellSize);
            view.rowCount = 2;
            view.SetCellSizeToListItemOrigin();
            // Two fixed rows split the 400 px viewport height into 200 each, and the width stays
            // at the template's 120.
            Assert.Equal(new Vector2(120, 200), grid.cellSize);
            if (view is UELoopScrollView) {
                view.isLoop = true;
                view.SetCellSizeToListItemOrigin();
                // Once looped, the template's own 100 height comes back despite the row count.
                Assert.Equal(new Vector2(120, 100), grid.cellSize);
            }
        }

        /// <summary>
        /// moveToIndex ignores negative indexes, an empty list and a view scrolling both ways, and
        /// moves a horizontal one by x, to items added just before the frame.
        /// </summary>
        [Fact]
        public void MoveToIndexGuards() {
            var view = Build<UEScrollView>();
            view.listItem = item.gameObject;
            view.rowCount = 2;
            // Moving while the list is empty does nothing.
            view.moveToIndex(1);
            Step();
            view.layoutLeftPadding = 10;
            view.itemCount = 6;
            view.moveToIndex(-1);
            // Both are ignored: −1, and 3 because both axes still scroll. The content stays at
            // zero and nothing is logged.
            view.moveToIndex(3);
            Step(2);
            Assert.Equal(Vector2.zero, content.anchoredPosition);
            Assert.Equal("", log.ToString());
            view.enableVerticalScroll = false;
            view.itemCount = 8;
            view.moveToIndex(6);
            Step();
            // With vertical scrolling off, the move goes by x alone and y stays 0.
            Assert.Equal(new Vector2(-210, 0), content.anchoredPosition);
        }
    }
}
