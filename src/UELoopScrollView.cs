/*
 * Drives a LoopScrollRect and the GridLayoutGroup on its content in one of two modes. In loop
 * mode, the item count and template are handed to the scroll rect as totalCount and Cell. In
 * non-loop mode, real children are cloned and destroyed under the grid. Viewport padding, grid
 * padding, spacing and column or row setters all end in AutoSetCellSize, which acts only in
 * non-loop mode and stretches cells along the constrained axis to fill the content's parent. In
 * loop mode, FillContent must run first so the scroll rect has its template.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(LoopScrollRect))]
    public class UELoopScrollView : UEContainer
    {
        /// <summary>
        /// Item template: in loop mode it becomes scrollRect.Cell, and in non-loop mode it is
        /// cloned for each new child.
        /// </summary>
        [SerializeField] Transform _listItem;

        [SerializeField] private bool _isLoop = true;

        public bool isLoop
        {
            get => _isLoop;
            set
            {
                _isLoop = value;
                // In this class only this setter copies the flag into the scroll rect, so a change
                // made to the serialized field alone does not reach it.
                scrollRect.isLoop = value;
            }
        }

        public Transform listItem
        {
            get => _listItem;
            set
            {
                _listItem = value;
                scrollRect.Cell = value.transform;
            }
        }


        public int itemCount
        {
            // Loop mode reports the scroll rect's virtual count; non-loop mode counts the actual
            // children under the grid.
            get => isLoop ? scrollRect.totalCount : layoutGroup.transform.childCount;
            set
            {
                if (isLoop)
                {
                    scrollRect.totalCount = value;
                }
                else
            {
                // Non-loop resize example: with 3 children, setting 5 clones item3 and item4, and
                // setting 1 destroys the last two. A negative or unchanged value does nothing.
                var originCount = itemCount;
                    if (originCount != value && value >= 0)
                    {
                        for (var i = originCount; i < value; i++)
                        {
                            GameObject go = null;
                        if (listItem != null)
                        {
                                go = Instantiate(listItem.gameObject, layoutGroup.transform);
                            }
                            else
                            {
                                // With no template, an empty RectTransform child is made. Its
                                // scale is reset because SetParent keeps the world transform by
                                // default.
                                go = new GameObject();
                                var rt = go.AddComponent<RectTransform>();
                                rt.SetParent(layoutGroup.transform);
                                rt.localScale = Vector3.one;
                            }

                            go.name = "item" + i;
                            go.SetActive(true);
                        }

                        while (layoutGroup.transform.childCount > value)
                        {
                            var obj = layoutGroup.transform.GetChild(layoutGroup.transform.childCount - 1);
                            // If the template itself sits last in the content, trimming stops
                            // there so it is never destroyed, and the child count can stay above
                            // the requested value.
                            if (listItem != null && listItem.transform == obj)
                            {
                                break;
                            }

                            // Immediate destruction makes childCount drop inside this loop. A
                            // deferred Destroy would leave the while condition unchanged until the
                            // frame ends.
                            DestroyImmediate(obj.gameObject);
                        }
                    }
                }
            }
        }

        public float leftPadding
        {
            // Padding maps onto viewport offsets: left and down are offsetMin x and y, while right
            // and up are the negated offsetMax. For example, rightPadding 10 stores offsetMax.x as
            // -10.
            get => viewport.offsetMin.x;
            set
            {
                // The approximate comparison skips redundant writes and cell resizing when the
                // value is effectively unchanged.
                if (Mathf.Approximately(leftPadding, value)) return;
                viewport.offsetMin = viewport.offsetMin.SetX(value);
                AutoSetCellSize();
            }
        }

        public float rightPadding
        {
            get => -viewport.offsetMax.x;
            set
            {
                if (Mathf.Approximately(rightPadding, value)) return;
                viewport.offsetMax = viewport.offsetMax.SetX(-value);
                AutoSetCellSize();
            }
        }

        public float upPadding
        {
            get => -viewport.offsetMax.y;
            set
            {
                if (Mathf.Approximately(upPadding, value)) return;
                viewport.offsetMax = viewport.offsetMax.SetY(-value);
                AutoSetCellSize();
            }
        }

        public float downPadding
        {
            get => viewport.offsetMin.y;
            set
            {
                if (Mathf.Approximately(downPadding, value)) return;
                viewport.offsetMin = viewport.offsetMin.SetY(value);
                AutoSetCellSize();
            }
        }

        public int layoutLeftPadding
        {
            get => layoutGroup.padding.left;
            set
            {
                if (layoutLeftPadding == value) return;
                layoutGroup.padding.left = value;
                // A padding changed in place marks no rebuild, so the layout is marked here.
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutRightPadding
        {
            get => layoutGroup.padding.right;
            set
            {
                if (layoutRightPadding == value) return;
                layoutGroup.padding.right = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutUpPadding
        {
            get => layoutGroup.padding.top;
            set
            {
                if (layoutUpPadding == value) return;
                layoutGroup.padding.top = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutDownPadding
        {
            get => layoutGroup.padding.bottom;
            set
            {
                if (layoutDownPadding == value) return;
                layoutGroup.padding.bottom = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        private LoopScrollRect _scrollRect;

        public LoopScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null) _scrollRect = GetComponent<LoopScrollRect>();
                return _scrollRect;
            }
        }

        public RectTransform viewport => scrollRect.viewport;

        private GridLayoutGroup _layoutGroup;

        public GridLayoutGroup layoutGroup
        {
            get
            {
                // The grid is looked up on the scroll rect's content object and cached after the
                // first hit.
                if (_layoutGroup == null) _layoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
                return _layoutGroup;
            }
        }

        public bool enableHorizontalScroll
        {
            get => scrollRect.horizontal;
            set
            {
                scrollRect.horizontal = value;
                SetHorizontalFitter();
            }
        }

        /// <summary>
        /// Horizontal scrolling pins the content to the left edge and lets the fitter grow its
        /// width to the preferred size. Otherwise the width stretches across the parent with zero
        /// offsets and the fitter leaves width alone.
        /// </summary>
        void SetHorizontalFitter()
        {
            if (scrollRect.horizontal)
            {
                var rectTrans = layoutGroup.transform as RectTransform;
                rectTrans.anchorMin = rectTrans.anchorMin.SetX(0);
                rectTrans.anchorMax = rectTrans.anchorMax.SetX(0);
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                var rectTrans = layoutGroup.transform as RectTransform;
                rectTrans.anchorMin = rectTrans.anchorMin.SetX(0);
                rectTrans.anchorMax = rectTrans.anchorMax.SetX(1);
                rectTrans.offsetMin = rectTrans.offsetMin.SetX(0);
                rectTrans.offsetMax = rectTrans.offsetMax.SetX(0);
            }
        }

        public bool enableVerticalScroll
        {
            get => scrollRect.vertical;
            set
            {
                scrollRect.vertical = value;
                SetVerticalFitter();
            }
        }

        /// <summary>
        /// Vertical scrolling pins the content to the top edge (y anchors at 1) and lets the fitter
        /// grow its height. Otherwise the height stretches to the parent with zero offsets.
        /// </summary>
        void SetVerticalFitter()
        {
            if (scrollRect.vertical)
            {
                var rectTrans = layoutGroup.transform as RectTransform;
                rectTrans.anchorMin = rectTrans.anchorMin.SetY(1);
                rectTrans.anchorMax = rectTrans.anchorMax.SetY(1);
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                var rectTrans = layoutGroup.transform as RectTransform;
                rectTrans.anchorMin = rectTrans.anchorMin.SetY(0);
                rectTrans.anchorMax = rectTrans.anchorMax.SetY(1);
                rectTrans.offsetMin = rectTrans.offsetMin.SetY(0);
                rectTrans.offsetMax = rectTrans.offsetMax.SetY(0);
            }
        }

        public Vector2 spacing
        {
            get => layoutGroup.spacing;
            set
            {
                if (!layoutGroup.spacing.Approximately(value))
                {
                    layoutGroup.spacing = value;
                    AutoSetCellSize();
                }
            }
        }

        public int columnCount
        {
            // Reports 0 unless the grid uses a fixed column count. A positive value replaces any
            // row constraint, because the grid holds a single constraint.
            get => layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount
                ? layoutGroup.constraintCount
                : 0;
            set
            {
                if (columnCount == value) return;
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else
                {
                    // Zero or a negative value reverts to Flexible only when columns are the
                    // current constraint, so an active row constraint survives.
                    if (layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                        layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        public int rowCount
        {
            get => layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount
                ? layoutGroup.constraintCount
                : 0;
            set
            {
                if (rowCount == value) return;
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else
                {
                    // Same rule as columnCount: clearing rows leaves a column constraint in place.
                    if (layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
                        layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        /// <summary>
        /// Column example: parent width 500, layout padding 10 and 10, 3 columns and spacing 20
        /// give (480 - 2*20) / 3, about 146.7 per cell. Only the constrained axis is recomputed.
        /// With neither constraint set, or in loop mode, the cell size is left as it is.
        /// </summary>
        void AutoSetCellSize()
        {
            if (isLoop)
                return;
            if (columnCount > 0)
            {
                var parent = layoutGroup.transform.parent as RectTransform;
                var parentUiSize = parent.GetUISize();
                var contentSize = parentUiSize.AddX(-layoutLeftPadding - layoutRightPadding).x;
                layoutGroup.cellSize = layoutGroup.cellSize.SetX((contentSize - (columnCount - 1) * spacing.x) /
                                                                 columnCount);
            }
            else if (rowCount > 0)
            {
                var parent = layoutGroup.transform.parent as RectTransform;
                var parentUiSize = parent.GetUISize();
                var contentSize = parentUiSize.AddY(-layoutUpPadding - layoutDownPadding).y;
                layoutGroup.cellSize = layoutGroup.cellSize.SetY(
                    (contentSize - (rowCount - 1) * spacing.y) / rowCount);
            }
        }

        public void SetCellSizeToListItemOrigin()
        {
            // Restores the template's sizeDelta first, then AutoSetCellSize overrides the
            // constrained axis when not in loop mode.
            if (listItem != null && listItem.GetComponent<RectTransform>() != null)
                layoutGroup.cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            AutoSetCellSize();
        }

        /// <summary>
        /// Indexes real children, so in loop mode it returns whichever cell currently sits at that
        /// child slot, and null past the live cells.
        /// </summary>
        public GameObject GetItem(int idx)
        {
            if (idx < 0 || idx >= layoutGroup.transform.childCount) return null;
            return layoutGroup.transform.GetChild(idx).gameObject;
        }

        public void MoveToIndex(int index, float speed = 1000)
        {
            // The speed is passed unchanged to the scroll rect along with the target index.
            scrollRect.SrollToCell(index, speed);
        }

        public void SetItemCall(LoopScrollRect.UpdateCellCallback call)
        {
            // The callback replaces any earlier one, because this is a plain assignment.
            scrollRect.CellCallback = call;
        }

        public void ClearItem()
        {
            scrollRect.ClearCells();
        }

        /// <summary>
        /// 刷新列表显示
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            // When both axes or neither axis scroll, there is no single direction to clamp along,
            // so the offset is reset to 0.
            if (GetComponent<LoopScrollRect>().horizontal == GetComponent<LoopScrollRect>().vertical)
            {
                offset = 0;
            }
            else
            {
                if (offset > 0 && GetComponent<LoopScrollRect>().Cell != null)
                {
                    var count = 0;
                    if (GetComponent<LoopScrollRect>().horizontal)
                    {
                        // The number of cells that fit in the viewport is rounded up. For example,
                        // a viewport 800 tall with 150-tall cells gives 6.
                        count = Mathf.CeilToInt(viewport.GetUISize().x /
                                                 GetComponent<LoopScrollRect>().Cell.GetComponent<RectTransform>()
                                                     .GetUISize().x);
                    }
                    else
                    {
                        count = Mathf.CeilToInt(viewport.GetUISize().y /
                                                 GetComponent<LoopScrollRect>().Cell.GetComponent<RectTransform>()
                                                     .GetUISize().y);
                    }

                    // The offset is clamped so the last screen stays full. With 20 items and 6
                    // visible, an offset of 18 becomes 14. If there are fewer items than fit, the
                    // offset is kept as given.
                    if (itemCount - count >= 0)
                    {
                        offset = offset > itemCount - count ? itemCount - count : offset;
                    }
                }
            }


            scrollRect.RefillCells(offset, false);
        }

        public void RefreshCells()
        {
            scrollRect.RefreshCells();
        }

        public override void FillContent()
        {
            // In loop mode this hands the template to the scroll rect. It logs an error naming the
            // object only when neither listItem nor an existing Cell is set. Non-loop mode does
            // nothing here.
            if (isLoop)
            {
                if (listItem != null)
                {
                    scrollRect.Cell = listItem;
                }
                else
                {
                    if (scrollRect.Cell == null)
                    {
                        Debug.LogErrorFormat("{0}未设置初始列表项", gameObject.name);
                    }
                }
            }
        }
    }
}
