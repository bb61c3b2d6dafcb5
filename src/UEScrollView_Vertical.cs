/*
 * Drives a vertical list built from a ScrollRect on this object and a VerticalLayoutGroup on its
 * content, with the content's children as the rows. Setting itemCount clones listItem, or makes a
 * blank RectTransform, up to the new count and destroys trailing children when the count drops.
 * The padding properties move the viewport's edges through its offsets, while the layout padding
 * properties edit the group's RectOffset. Toggling either scroll axis re-anchors the content and
 * switches any ContentSizeFitter on that axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    public class UEScrollView_Vertical : UEContainer
    {
        //子元素
        public GameObject listItem;
        public string scrollviewMoveSound;

        //元素数量
        public int itemCount
        {
            // This counts every child of the content, so a listItem kept under the content counts
            // as a row.
            get { return layoutGroup.transform.childCount; }
            set
            {
                // Negative values and the current count are ignored. Example: going from 2 to 5,
                // the for loop adds item2, item3 and item4; going from 5 to 2, the while loop
                // removes the last three children.
                if (itemCount != value && value >= 0)
                {

                    int itemTempCount = itemCount;
                    for (int i = itemTempCount; i < value; i++)
                    {
                        GameObject g = null;

                        // Clones are parented straight under the content and activated below, so
                        // an inactive listItem still yields visible rows.
                        if (listItem != null) g = Instantiate(listItem, layoutGroup.transform);
                        else
                        {
                            g = new GameObject();
                            RectTransform gT = g.AddComponent<RectTransform>();
                            // SetParent keeps the world position by default, so the scale is reset
                            // to one to keep the parent's scale from shrinking or growing the
                            // blank row.
                            gT.SetParent(layoutGroup.transform);
                            gT.localScale = Vector3.one;
                        }
                        g.name = "item" + i;
                        g.SetActive(true);
                    }

                    while (layoutGroup.transform.childCount > value)
                    {
                        Transform t = layoutGroup.transform.GetChild(layoutGroup.transform.childCount - 1);
                        // Removal stops at listItem when it is the last child, so in that case the
                        // count can stay above value.
                        if (listItem != null && listItem.transform == t)
                        {
                            break;
                        }
                        // DestroyImmediate detaches the child at once; a deferred Destroy would
                        // leave childCount unchanged, and this loop would never end.
                        DestroyImmediate(t.gameObject);
                    }
                }
            }
        }

        //左间隔
        public float leftPadding
        {
            get { return viewport.offsetMin.x; }
            set
            {
                if (Mathf.Approximately(leftPadding, value)) return;
                viewport.offsetMin = viewport.offsetMin.SetX(value);
            }
        }

        //右间隔
        public float rightPadding
        {
            // offsetMax is measured from the top-right anchor, so an inward inset is negative.
            // Setting rightPadding to 10 stores offsetMax.x as -10, and reading it back gives 10.
            get { return -viewport.offsetMax.x; }
            set
            {
                if (Mathf.Approximately(rightPadding, value)) return;
                viewport.offsetMax = viewport.offsetMax.SetX(-value);
            }
        }

        //上间隔
        public float upPadding
        {
            get { return -viewport.offsetMax.y; }
            set
            {
                if (Mathf.Approximately(upPadding, value)) return;
                viewport.offsetMax = viewport.offsetMax.SetY(-value);
            }
        }

        //下间隔
        public float downPadding
        {
            get { return viewport.offsetMin.y; }
            set
            {
                if (Mathf.Approximately(downPadding, value)) return;
                viewport.offsetMin = viewport.offsetMin.SetY(value);
            }
        }

        //左内间距
        public int layoutLeftPadding
        {
            get { return layoutGroup.padding.left; }
            set
            {
                if (layoutLeftPadding == value) return;
                layoutGroup.padding.left = value;
                // A padding changed in place marks no rebuild, so the layout is marked here.
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
            }
        }

        //右内间距
        public int layoutRightPadding
        {
            get { return layoutGroup.padding.right; }
            set
            {
                if (layoutRightPadding == value) return;
                layoutGroup.padding.right = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
            }
        }

        //上内间距
        public int layoutUpPadding
        {
            get { return layoutGroup.padding.top; }
            set
            {
                if (layoutUpPadding == value) return;
                layoutGroup.padding.top = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
            }
        }

        //下内间距
        public int layoutDownPadding
        {
            get { return layoutGroup.padding.bottom; }
            set
            {
                if (layoutDownPadding == value) return;
                layoutGroup.padding.bottom = value;
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform)layoutGroup.transform);
            }
        }

        //滚动组件
        private ScrollRect _scrollRect;
        public ScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null) _scrollRect = GetComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        //viewport
        public RectTransform viewport
        {
            get { return scrollRect.viewport; }
        }

        private VerticalLayoutGroup _layoutGroup;
        public VerticalLayoutGroup layoutGroup
        {
            get
            {
                // The group is found on the ScrollRect's content, not on this object, and cached
                // after the first lookup. If the content has no VerticalLayoutGroup, this stays
                // null and every property that uses it throws.
                if (_layoutGroup == null) _layoutGroup = scrollRect.content.GetComponent<VerticalLayoutGroup>();
                return _layoutGroup;
            }
        }

        //是否允许水平滑动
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
            // The ScrollRect passes its normalized position, which is unused here. Each move
            // passes scrollviewMoveSound, or soundKey when that is empty, to PlaySoundByName. Each
            // call of FillContent adds one more listener.
            scrollRect.onValueChanged.AddListener(value => {
                string _soundKey = soundKey;
                if (!string.IsNullOrEmpty(scrollviewMoveSound))
                {
                    _soundKey = scrollviewMoveSound;
                }
                PlaySoundByName(_soundKey);
            });
        }

        //设置横向组件
        void SetHorizontalFitter()
        {
            RectTransform rectLayoutTrans = layoutGroup.transform as RectTransform;

            // With horizontal scrolling, the content is pinned to the left edge. If it has a
            // ContentSizeFitter, the content takes its preferred width, so it can grow wider than
            // the viewport.
            if (scrollRect.horizontal)
            {
                rectLayoutTrans.anchorMin = rectLayoutTrans.anchorMin.SetX(0);
                rectLayoutTrans.anchorMax = rectLayoutTrans.anchorMax.SetX(0);

                ContentSizeFitter contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                {
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                }

            }
            else
            {
                // Without horizontal scrolling, the content stretches between its parent's left
                // and right edges with zero offsets, so its width matches the parent's.
                ContentSizeFitter contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                {
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                }

                rectLayoutTrans.anchorMin = rectLayoutTrans.anchorMin.SetX(0);
                rectLayoutTrans.anchorMax = rectLayoutTrans.anchorMax.SetX(1);

                rectLayoutTrans.offsetMin = rectLayoutTrans.offsetMin.SetX(0);
                rectLayoutTrans.offsetMax = rectLayoutTrans.offsetMax.SetX(0);
            }
        }

        //是否允许垂直滚动
        public bool enableVerticalScroll
        {
            get { return scrollRect.vertical; }
            set
            {
                scrollRect.vertical = value;
                SetVerticalFitter();
            }
        }

        //设置垂直组件
        void SetVerticalFitter()
        {
            RectTransform rectLayoutTrans = layoutGroup.transform as RectTransform;

            // With vertical scrolling, the content is pinned to the top edge, so rows added by
            // itemCount extend downward and a PreferredSize fitter sizes the height to the rows.
            if (scrollRect.vertical)
            {
                rectLayoutTrans.anchorMin = rectLayoutTrans.anchorMin.SetY(1);
                rectLayoutTrans.anchorMax = rectLayoutTrans.anchorMax.SetY(1);

                //如果存在ContentSizeFitter则设置为PreferredSize
                ContentSizeFitter contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                {
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                }

            }
            else
            {
                //如果存在ContentSizeFitter则设置为Unconstrained
                ContentSizeFitter contentSizeFitter = layoutGroup.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter != null)
                {
                    contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
                }

                //处理滚动区域
                rectLayoutTrans.anchorMin = rectLayoutTrans.anchorMin.SetY(0);
                rectLayoutTrans.anchorMax = rectLayoutTrans.anchorMax.SetY(1);

                // Zero offsets with anchors from 0 to 1 make the content exactly as tall as its
                // parent, so there is nothing to scroll vertically.
                rectLayoutTrans.offsetMin = rectLayoutTrans.offsetMin.SetY(0);
                rectLayoutTrans.offsetMax = rectLayoutTrans.offsetMax.SetY(0);
            }
        }

        //间距
        public float spacing
        {
            get { return layoutGroup.spacing; }
            set
            {
                // No rebuild call is needed here, because the layout group's spacing setter marks
                // the layout dirty by itself, unlike the padding fields above.
                if (layoutGroup.spacing != value)
                {
                    layoutGroup.spacing = value;
                }
            }
        }

        //获取当前元素
        public GameObject GetItem(int idx)
        {
            // Indices follow the content's child order. An index out of range, including any index
            // on an empty list, returns null.
            if (idx < 0 || idx >= itemCount) return null;
            return layoutGroup.transform.GetChild(idx).gameObject;
        }
    }

}
