using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 用于整个页面组合
    /// </summary>
    public class UEPage : UEElement
    {
        public string bgm;

        public int pageId { get; set; }

        /// <summary>
        /// ope传参
        /// </summary>
        public object openParam { get; set; }

        /// <summary>
        /// 进入动画名
        /// </summary>
        public string enterState;

        /// <summary>
        /// 退出动画名
        /// </summary>
        public string exitState;

        public void SetPageInfo(int id)
        {
            this.pageId = id;
        }

        /// <summary>
        /// Adds a Canvas if needed and forces its own sorting order so the page draws independently
        /// of its parent canvas.
        /// </summary>
        public void SetCanvasOrder(int order)
        {
            _canvas = gameObject.GetOrAddComponent<Canvas>();
            // A Canvas raycasts only its own Graphics, so it needs its own raycaster for clicks.
            gameObject.GetOrAddComponent<UnityEngine.UI.GraphicRaycaster>();
            _canvas.overrideSorting = true;
            _canvas.sortingOrder = order;
        }

        /// <summary>
        /// This also adds a Canvas if one is missing. A page without override sorting reports the
        /// order of the Canvas above it, or 0 without one.
        /// </summary>
        public int GetCanvasOrder()
        {
            _canvas = gameObject.GetOrAddComponent<Canvas>();
            gameObject.GetOrAddComponent<UnityEngine.UI.GraphicRaycaster>();
            if (_canvas.overrideSorting)
            {
                return _canvas.sortingOrder;
            }
            else
            {
                var parentCanvas = transform.parent != null ? transform.parent.GetComponentInParent<Canvas>() : null;
                if (parentCanvas != null)
                {
                    return parentCanvas.sortingOrder;
                }
                else
                {
                    return 0;
                }
            }
        }

        public override void FillContent()
        {
            base.FillContent();
        }

        public virtual void Hide()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void PlayOpenAudio()
        {
        }

        public virtual void PlayCloseAudio()
        {
        }
    }
}
