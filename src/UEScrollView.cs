/*
 * Drives a grid-based scroll list. The ScrollRect on this object, its content's GridLayoutGroup
 * and the viewport are looked up and cached, and the properties read or write their state directly
 * instead of keeping copies. Items are the content's children: they are created from the listItem
 * template, or as bare RectTransforms, and destroyed from the end. Viewport insets, layout
 * padding, spacing and the row or column constraint all feed AutoSetCellSize, which stretches
 * cells to fill the content's parent along the constrained axis. Scroll toggles also re-anchor the
 * content, and moveToIndex waits a frame before shifting the content to a child.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
	public class UEScrollView : UEContainer
	{
		/// <summary>
		///  item源 如果为null，则使用空gameobject
		/// </summary>
		public GameObject listItem;
        /// <summary>
        /// Played on each scroll change; when empty, FillContent uses soundKey instead.
        /// </summary>
        [Tooltip("滑动音效")]
        public string scrollviewMoveSound;

        /// <summary>
        /// The count is the content's child count, so it includes any child placed there by other
        /// code. Setting it creates or destroys children at the end until the count matches, and
        /// negative values are ignored. Example: with 3 children, a value of 5 creates item3 and
        /// item4.
        /// </summary>
        public int itemCount
        {
            get { return layoutGroup.transform.childCount; }
            set
            {
                if (itemCount != value)
                {
                    if (value < 0) return;

                    int oldCount = itemCount;
                    for (int i = oldCount; i < value; i++)
                    {
                        GameObject go = null;
                        if (listItem != null)
                            go = Instantiate(listItem, layoutGroup.transform);
                        else
                        {
                            // Without a template, a bare object gets a RectTransform so the grid
                            // can size it, and its scale is set to one after parenting.
                            go = new GameObject();
                            RectTransform rt = go.AddComponent<RectTransform>();
                            rt.SetParent(layoutGroup.transform);
                            rt.localScale = Vector3.one;
                        }
                        go.name = "item" + i;
                        go.SetActive(true);
                    }
                    // Removal uses DestroyImmediate because Destroy is deferred: the child would
                    // stay attached, childCount would not drop, and this loop would never end.
                    while (layoutGroup.transform.childCount > value)
                    {
                        var childIndex = layoutGroup.transform.childCount - 1;
                        var child = layoutGroup.transform.GetChild(childIndex);
                        // The template itself may sit under the content. Removal stops when it is
                        // the last child, so the count can stay above value.
                        if (listItem != null && listItem.transform == child)
                        {
                            break;
                        }
                        DestroyImmediate(child.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// 将滚动视图移动到指定index
        /// </summary>
        /// <param name="index">索引</param>
        public void moveToIndex(int index)
        {
            // An index at or past itemCount still reaches GetChild and throws there.
            if (index < 0 || itemCount == 0)
                return;
            StartCoroutine(waitForLayoutInitialization(index));
        }

        /// <summary>
        /// Waits one frame so the grid has positioned the children before their anchoredPosition is
        /// read. The content moves only when exactly one scroll axis is on. Horizontal example: an
        /// item at x 250 with width 100 gives content x = -250 + 50 = -200.
        /// </summary>
        System.Collections.IEnumerator waitForLayoutInitialization(int index)//实现延时一帧进行，横向纵向滑动模式均执行
        {
            yield return null;
            var content = scrollRect.content;
            var itemRect = content.GetChild(index).GetComponent<RectTransform>();
            if (scrollRect.horizontal != scrollRect.vertical)
            {
                if (scrollRect.horizontal)//横向
                {
                    float itemXPosition = -itemRect.anchoredPosition.x + itemRect.sizeDelta.x / 2;
                    content.anchoredPosition = new Vector2(itemXPosition, content.anchoredPosition.y);
                }
                else
                {
	                // Vertical example: an item at y -350 with height 100 gives 350 - 50 = 300,
	                // which moves the content up by 300.
	                float itemYPosition = -itemRect.anchoredPosition.y - itemRect.sizeDelta.y / 2;
	                content.anchoredPosition = new Vector2(content.anchoredPosition.x, itemYPosition);
                }
            }
        }

        /// <summary>
        /// The insets are the viewport's RectTransform offsets. Left and down read offsetMin as
        /// they are. Right and up negate offsetMax, because those offsets grow outward from the
        /// top-right anchor. Example: rightPadding 10 stores offsetMax.x = -10, which pulls the
        /// right edge in by 10. Each setter skips values approximately equal to the current one and
        /// then recomputes cell sizes.
        /// </summary>
        public float leftPadding
        {
            get { return viewport.offsetMin.x; }
            set
            {
                if (Mathf.Approximately(leftPadding, value))
                    return;
                viewport.offsetMin = viewport.offsetMin.SetX(value);
                AutoSetCellSize();
            }
        }

        public float rightPadding
        {
            get { return -viewport.offsetMax.x; }
            set
            {
                if (Mathf.Approximately(rightPadding, value)) return;
                viewport.offsetMax = viewport.offsetMax.SetX(-value);
                AutoSetCellSize();
            }
        }

        public float upPadding
        {
            get { return -viewport.offsetMax.y; }
            set
            {
                if (Mathf.Approximately(upPadding, value))
                    return;
                viewport.offsetMax = viewport.offsetMax.SetY(-value);
                AutoSetCellSize();
            }
        }

        public float downPadding
        {
            get { return viewport.offsetMin.y; }
            set
            {
                if (Mathf.Approximately(downPadding, value))
                    return;
                viewport.offsetMin = viewport.offsetMin.SetY(value);
                AutoSetCellSize();
            }
        }

        /// <summary>
        /// The grid's own integer padding inside the content, which AutoSetCellSize also subtracts.
        /// An equal value returns before any rebuild is marked.
        /// </summary>
        public int layoutLeftPadding
        {
            get { return layoutGroup.padding.left; }
            set
            {
                if (layoutLeftPadding == value)
                    return;
                layoutGroup.padding.left = value;
                // A padding changed in place marks no rebuild, so the layout is marked here.
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutRightPadding
        {
            get { return layoutGroup.padding.right; }
            set
            {
                if (layoutRightPadding == value)
                    return;
                layoutGroup.padding.right = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutUpPadding
        {
            get { return layoutGroup.padding.top; }
            set
            {
                if (layoutUpPadding == value)
                    return;
                layoutGroup.padding.top = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        public int layoutDownPadding
        {
            get { return layoutGroup.padding.bottom; }
            set
            {
                if (layoutDownPadding == value)
                    return;
                layoutGroup.padding.bottom = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
                AutoSetCellSize();
            }
        }

        private ScrollRect _scrollRect;

        /// <summary>
        /// Looked up on this object and cached; while none is found, every access repeats the
        /// lookup.
        /// </summary>
        public ScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null)
                    _scrollRect = GetComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        public RectTransform viewport
        {
            get { return scrollRect.viewport; }
        }

        private GridLayoutGroup _layoutGroup;

        /// <summary>
        /// Looked up on the ScrollRect's content, so the content must carry the GridLayoutGroup.
        /// </summary>
        public GridLayoutGroup layoutGroup
        {
            get
            {
                if (_layoutGroup == null)
                    _layoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
                return _layoutGroup;
            }
        }

        /// <summary>
        /// Setting the flag through this property also re-anchors the content; a change made
        /// directly on the ScrollRect skips that step.
        /// </summary>
        public bool enableHorizontalScroll
        {
            get { return scrollRect.horizontal; }
            set
            {
                scrollRect.horizontal = value;
                SetHorizontalFitter();
            }
        }

        public override void FillContent()
        {
            base.FillContent();
            scrollRect.onValueChanged.AddListener((value) => 
            {
                string useSound = soundKey;
                if (!string.IsNullOrEmpty(scrollviewMoveSound))
                {
                    useSound = scrollviewMoveSound;
                }
                PlaySoundByName(useSound);
            });
        }

        /// <summary>
        /// With horizontal scrolling, both x anchors sit at the left edge, so the content's width
        /// stops following its parent and any ContentSizeFitter sizes it to the preferred width.
        /// Otherwise the content stretches across the parent with zero x offsets, and the fitter
        /// leaves the width alone.
        /// </summary>
        private void SetHorizontalFitter()
        {
            if (scrollRect.horizontal)
            {
                RectTransform content = layoutGroup.transform as RectTransform;
                content.anchorMin = content.anchorMin.SetX(0);
                content.anchorMax = content.anchorMax.SetX(0);
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                RectTransform content = layoutGroup.transform as RectTransform;
                content.anchorMin = content.anchorMin.SetX(0);
                content.anchorMax = content.anchorMax.SetX(1);
                content.offsetMin = content.offsetMin.SetX(0);
                content.offsetMax = content.offsetMax.SetX(0);
            }
        }

        public bool enableVerticalScroll
        {
            get { return scrollRect.vertical; }
            set
            {
                scrollRect.vertical = value;
                SetVerticalFitter();
            }
        }

        /// <summary>
        /// Same scheme on y: scrolling pins both anchors to the top so the content grows downward
        /// to its preferred height; otherwise it stretches over the parent's full height.
        /// </summary>
        private void SetVerticalFitter()
        {
            if (scrollRect.vertical)
            {
                RectTransform content = layoutGroup.transform as RectTransform;
                content.anchorMin = content.anchorMin.SetY(1);
                content.anchorMax = content.anchorMax.SetY(1);
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            else
            {
                var contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                RectTransform content = layoutGroup.transform as RectTransform;
                content.anchorMin = content.anchorMin.SetY(0);
                content.anchorMax = content.anchorMax.SetY(1);
                content.offsetMin = content.offsetMin.SetY(0);
                content.offsetMax = content.offsetMax.SetY(0);
            }
        }

        public Vector2 spacing
        {
            get { return layoutGroup.spacing; }
            set
            {
                if (!layoutGroup.spacing.Approximately(value))
                {
                    layoutGroup.spacing = value;
                    AutoSetCellSize();
                }
            }
        }

        /// <summary>
        /// Reads 0 unless the grid uses FixedColumnCount. A positive value switches to fixed
        /// columns, replacing a fixed row count, and resizes the cells. Zero or less falls back to
        /// Flexible only when columns were fixed, and leaves constraintCount as it was.
        /// </summary>
        public int columnCount
        {
            get { return layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount ? layoutGroup.constraintCount : 0; }
            set
            {
                if (columnCount == value)
                    return;
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else
                {
                    if (layoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                        layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        /// <summary>
        /// Mirror of columnCount for FixedRowCount; the two share one constraint, so setting one
        /// makes the other read 0.
        /// </summary>
        public int rowCount
        {
            get { return layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount ? layoutGroup.constraintCount : 0; }
            set
            {
                if (rowCount == value)
                    return;
                if (value > 0)
                {
                    layoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                    layoutGroup.constraintCount = value;
                    AutoSetCellSize();
                }
                else
                {
                    if (layoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
                        layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;
                }
            }
        }

        /// <summary>
        /// Only the constrained axis changes. Its length is the parent's length as GetUISize
        /// reports it, minus layout padding and the gaps between cells, divided evenly. Example:
        /// width 500, padding 10 and 10, spacing.x 20 and 3 columns give (480 - 40) / 3 ≈ 146.7.
        /// With neither constraint set, nothing changes.
        /// </summary>
        private void AutoSetCellSize()
        {
            if (columnCount > 0)
            {
                float outerWidth = (layoutGroup.transform.parent as RectTransform).GetUISize().AddX(-layoutLeftPadding - layoutRightPadding).x;
                layoutGroup.cellSize =
                    layoutGroup.cellSize.SetX((outerWidth - (columnCount - 1) * spacing.x) /
                                              columnCount);
            }
            else if(rowCount > 0)
            {
                float outerHeight = (layoutGroup.transform.parent as RectTransform).GetUISize().AddY(-layoutUpPadding - layoutDownPadding).y;
                layoutGroup.cellSize =
                    layoutGroup.cellSize.SetY((outerHeight - (rowCount - 1) * spacing.y) /
                                              rowCount);
            }
        }

        /// <summary>
        /// Takes the template's sizeDelta as the cell size, then AutoSetCellSize overwrites the
        /// constrained axis, so only the other axis keeps the template's size.
        /// </summary>
        public void SetCellSizeToListItemOrigin()
        {
            if (listItem != null && listItem.GetComponent<RectTransform>() != null)
                layoutGroup.cellSize = listItem.GetComponent<RectTransform>().sizeDelta;
            AutoSetCellSize();
        }

        #region

        /// <summary>
        /// Returns null when idx is out of range; otherwise idx follows sibling order, as itemCount
        /// does.
        /// </summary>
        public GameObject GetItem(int idx)
        {
            if (idx < 0 || idx >= itemCount) return null;
            return layoutGroup.transform.GetChild(idx).gameObject;
        }

        #endregion
    }
}
