/*
 * Adds greying, optional sorting and pointer and drag listener registration to a Unity UI object.
 * Greying keeps the element's own request in _isGray and a flag pushed down by an ancestor in
 * _BParentGray. The isGray property combines the two, and SetElementGray swaps the material on an
 * Image or RawImage. Listener methods wrap no-argument or GameObject callbacks into BaseEventData
 * callbacks through two caches, so a given callback maps to one wrapper that can later be removed.
 * On Start the element adjusts its sorting when orderAdjust is nonzero, then calls the virtual
 * FillContent that subclasses override.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA {
    [DisallowMultipleComponent]
    public class UEElement : UIBehaviour {
        [Tooltip("层级，设置此值控件会添加Canvas，用于调整控件层级或动静分类")]
        public int orderAdjust;

        /// <summary>
        /// Key passed to UEDelegate.OnPlayUISound by PlayClickSound; a null or empty key plays
        /// nothing.
        /// </summary>
        public string soundKey;

        /// <summary>
        /// Canvas added by AdjustSortingOrder; it stays null when orderAdjust is zero or when no
        /// Canvas is found.
        /// </summary>
        protected Canvas _canvas;

        [SerializeField] protected bool _BParentGray = false; //By Parent物体置灰状态

        //能否被父物体置灰
        [SerializeField] protected bool _BGrayByParent = false;

        //能否置灰子物体
        [SerializeField] protected bool _BGrayWithChildren = false;

        /// <summary>
        /// The element's own grey request, stored as set. The isGray getter also folds in the
        /// parent flag, so isGray can read true while this field is false.
        /// </summary>
        [SerializeField] protected bool _isGray = false; //置灰状态

        [SerializeField] protected bool _isTouch = false; //点击镇灰状态

        /// <summary>
        /// Material the graphic had before greying, put back on ungreying; Unity serializes it with
        /// the object.
        /// </summary>
        [SerializeField] private Material _oriImageMaterial;

        /// <summary>
        /// 灰色Material
        /// </summary>
        [SerializeField] private Material _imageGreyMaterial;

        /// <summary>
        /// Descendants are updated before the field is stored. On a change, every descendant
        /// UEElement gets _BGrayByParent set to the new value and _BParentGray set to this
        /// element's _isGray, then re-applies its material. Turning the flag off therefore ungreys
        /// children that were grey only because of this element.
        /// </summary>
        public bool BGrayWithChildren {
            get => _BGrayWithChildren;
            set {
                if (_BGrayWithChildren != value) {
                    SetGrayWithChildrens(_isGray, value);
                    _BGrayWithChildren = value;
                }
            }
        }


        // 是否处于被父控件置灰的状态
        public bool BGreyByParent() {
            // True only when the element accepts parent greying and an ancestor currently greys
            // it; its own _isGray does not count here.
            return _BGrayByParent && _BParentGray;
        }

        /// <summary>
        /// Combines a requested own state with the parent state without storing anything. Example:
        /// with _BGrayByParent true, _BParentGray true and targetGray false, the result is true;
        /// with _BGrayByParent false, the same call gives false.
        /// </summary>
        private bool getGrey(bool targetGray) {
            if (_BGrayByParent) {
                return _BParentGray || targetGray;
            }
            else {
                return targetGray;
            }
        }

        /// <summary>
        /// Same rule as the overload above, applied to the stored _isGray.
        /// </summary>
        private bool getGrey() {
            if (_BGrayByParent) {
                return _BParentGray || _isGray;
            }
            else {
                return _isGray;
            }
        }

        /// <summary>
        /// The children flag is applied first and pushes the current _isGray to descendants; isGray
        /// then applies the new state. The second argument defaults to false, so SetGray(true)
        /// alone also clears BGrayWithChildren. If bGray equals the current state, the isGray
        /// setter does nothing, and only a changed children flag has any effect.
        /// </summary>
        public void SetGray(bool bGray , bool bGrayWithChildrens = false) {
            BGrayWithChildren = bGrayWithChildrens;
            isGray = bGray;
        }

        /// <summary>
        /// 外部只能读写这个属性进行置灰
        /// </summary>
        public bool isGray {
            get => getGrey();
            set {
                // An unchanged value returns early, so a repeated set touches neither materials
                // nor descendants. The element's own material uses the combined state: a value of
                // false still leaves it grey while its parent greys it. Descendants receive only
                // the raw value.
                if (_isGray != value) {
                    SetElementGray(getGrey(value));
                    SetGrayWithChildrens(value , BGrayWithChildren);
                    _isGray = value;
                }
            }
        }

        /// <summary>
        /// Reaches every UEElement below this one at any depth, inactive ones included, and
        /// overwrites their parent flags directly. A nested element's flags therefore come from
        /// whichever ancestor set them last. Each descendant then recomputes its combined isGray
        /// and re-applies its material.
        /// </summary>
        private void SetGrayWithChildrens(bool bGrey , bool BGrayWithChildren) {
            var childrens = GetComponentsInChildren<UEElement>(true);
            foreach (var element in childrens) {
                // GetComponentsInChildren also returns this object's own component; without the
                // skip, the element would overwrite its own parent flags.
                if (element == this)
                    continue;
                element._BGrayByParent = BGrayWithChildren;
                element._BParentGray = bGrey;
                element.SetElementGray(element.isGray);
            }
        }

        /// <summary>
        /// Acts only on objects with an Image or RawImage; on any other object the call does
        /// nothing unless a subclass overrides it. Greying saves the current material and assigns
        /// the grey one, which is fetched once from UECacheTool and then kept. Ungreying puts back
        /// the saved material.
        /// </summary>
        public virtual void SetElementGray(bool bGrey) {
            if (GetComponent<Image>() != null || GetComponent<RawImage>() != null) {
                var mg = GetComponent<MaskableGraphic>();
                if (mg == null)
                    return;
                // Saves the material only while it is not the grey one, so a repeated grey call
                // (own or from a parent) does not save the grey material as the original.
                if (bGrey && mg.material != _imageGreyMaterial) {
                    _oriImageMaterial = mg.material;
                }

                if (bGrey) {
                    if (_imageGreyMaterial == null) {
                        _imageGreyMaterial = UECacheTool.Instance().getGreyMaterial();
                    }

                    mg.material = _imageGreyMaterial;
                    // Marks layout, vertices and material dirty so the graphic is rebuilt with the
                    // new material.
                    mg.SetAllDirty();
                }
                else {
                    // With no saved material, for example when ungreying an element that was never
                    // greyed, the current material is left as it is.
                    if (_oriImageMaterial != null) {
                        mg.material = _oriImageMaterial;
                        mg.SetAllDirty();
                    }
                }
            }
        }

        //置灰处理主体函数
        public Color GetGrayColor(Color inColor) {
            // Weighted luminance with weights 0.299, 0.587 and 0.114, which sum to 1, so white
            // stays white. Example: pure red (1,0,0) gives 0.299 in all three channels; alpha is
            // kept.
            float fGrayColor = inColor.r * 0.299f + inColor.g * 0.587f + inColor.b * 0.114f;
            return new Color(fGrayColor , fGrayColor , fGrayColor , inColor.a);
        }

        /// <summary>
        /// UIElement的状态
        /// </summary>
        public virtual bool isTouch {
            // A plain stored flag with no side effects here; subclasses may override the property
            // to react to changes.
            get => _isTouch;
            set => _isTouch = value;
        }

        protected override void Start() {
            base.Start();
            // A zero orderAdjust adds no Canvas, and the element keeps the sorting of its parent
            // Canvas.
            if (orderAdjust != 0)
                AdjustSortingOrder();
            // UEImage and UEInputField register their sound listeners in FillContent, so those
            // listeners are added here, once per Start.
            FillContent();
        }

        private void AdjustSortingOrder() {
            // The lookup runs before this object gets its own Canvas. Example: a parent Canvas at
            // sortingOrder 10 with orderAdjust 5 gives 15, and with -3 gives 7. If no Canvas is
            // found, nothing is added.
            var pCanvas = GetComponentInParent<Canvas>();
            if (pCanvas != null) {
                _canvas = gameObject.AddComponent<Canvas>();
                // A Canvas raycasts only its own Graphics, so it needs its own raycaster for clicks.
                gameObject.GetOrAddComponent<GraphicRaycaster>();
                // overrideSorting lets this nested Canvas use its own sortingOrder instead of the
                // parent's.
                _canvas.overrideSorting = true;
                _canvas.sortingOrder = pCanvas.sortingOrder + orderAdjust;
            }
        }

        /// <summary>
        /// 内容填充方法，对内容项进行赋值
        /// </summary>
        public virtual void FillContent() {
        }

        // 缓存
        private Dictionary<UnityAction , UnityAction<BaseEventData>> actionCacheDic =
            new Dictionary<UnityAction , UnityAction<BaseEventData>>();

        /// <summary>
        /// Both caches map a caller's callback to one wrapper lambda. UnityEvent removes listeners
        /// by delegate equality, and a fresh lambda never equals the one that was added, so Remove
        /// calls must get the cached wrapper. Delegates compare by target and method, so passing
        /// the same method group twice hits the same entry.
        /// </summary>
        private Dictionary<UnityAction<GameObject> , UnityAction<BaseEventData>> actionGameObjectCacheDic =
            new Dictionary<UnityAction<GameObject> , UnityAction<BaseEventData>>();

        /// <summary>
        /// Drops the cached wrappers; listeners already registered on UEClickHandler or the
        /// triggers are not removed here.
        /// </summary>
        protected override void OnDestroy() {
            actionGameObjectCacheDic.Clear();
            actionCacheDic.Clear();
            base.OnDestroy();
        }

        /// <summary>
        /// An entry is created on any lookup, including Remove calls for callbacks that were never
        /// added, and lives until OnDestroy.
        /// </summary>
        UnityAction<BaseEventData> GetBaseEventDataAction(UnityAction action) {
            if (!actionCacheDic.ContainsKey(action))
                actionCacheDic.Add(action , (BaseEventData a) => action.Invoke());
            return actionCacheDic[action];
        }

        /// <summary>
        /// The wrapper passes the event data's selectedObject, which is the EventSystem's currently
        /// selected object, to the callback.
        /// </summary>
        UnityAction<BaseEventData> GetBaseEventDataAction(UnityAction<GameObject> action) {
            if (!actionGameObjectCacheDic.ContainsKey(action))
                actionGameObjectCacheDic.Add(action , (BaseEventData a) => action.Invoke(a.selectedObject));
            return actionGameObjectCacheDic[action];
        }

        /// <summary>
        /// 添加点击事件
        /// </summary>
        /// <param name="action"></param>
        public virtual void AddClickAction(UnityAction<GameObject> action) {
            // Removing before adding keeps a callback registered once, even when AddClickAction is
            // called with it repeatedly.
            var newAction = GetBaseEventDataAction(action);
            var handler = gameObject.GetOrAddComponent<UEClickHandler>();
            handler.clickEvent.RemoveListener(newAction);
            handler.clickEvent.AddListener(newAction);
        }

        /// <summary>
        /// 移除点击事件
        /// </summary>
        /// <param name="action"></param>
        public virtual void RemoveClickAction(UnityAction<GameObject> action) {
            // Uses the cached wrapper, so it matches the listener that AddClickAction added for
            // the same callback.
            var newAction = GetBaseEventDataAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.RemoveListener(newAction);
        }

        /// <summary>
        /// 添加点击事件
        /// </summary>
        /// <param name="action"></param>
        public virtual void AddClickAction(UnityAction action) {
            // No-argument click callbacks go to the handler's onClick unwrapped. The pointer and
            // drag overloads instead wrap such callbacks into BaseEventData callbacks.
            var handler = gameObject.GetOrAddComponent<UEClickHandler>();
            handler.onClick.RemoveListener(action);
            handler.onClick.AddListener(action);
        }

        /// <summary>
        /// 移除点击事件
        /// </summary>
        /// <param name="action"></param>
        public virtual void RemoveClickAction(UnityAction action) {
            gameObject.GetOrAddComponent<UEClickHandler>().onClick.RemoveListener(action);
        }

        /// <summary>
        /// BaseEventData callbacks need no wrapper and go to clickEvent as given.
        /// </summary>
        public void AddClickAction(UnityAction<BaseEventData> action) {
            var handler = gameObject.GetOrAddComponent<UEClickHandler>();
            handler.clickEvent.RemoveListener(action);
            handler.clickEvent.AddListener(action);
        }

        public virtual void RemoveClickAction(UnityAction<BaseEventData> action) {
            gameObject.GetOrAddComponent<UEClickHandler>().clickEvent.RemoveListener(action);
        }

        /// <summary>
        /// 添加长按事件
        /// </summary>
        /// <param name="action"></param>
        /// <param name="intervalTime"></param>
        /// <param name="isOnceAction"></param>
        public void AddLongPressAction(UnityAction action , float intervalTime = 0.5f , bool isOnceAction = false) {
            // Removing first prevents a second registration of the same callback. The interval and
            // once flag are passed through unchanged and default to 0.5 and false.
            RemoveLongPressAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().AddLongPressAction(action , intervalTime , isOnceAction);
        }

        /// <summary>
        /// 移除长按事件
        /// </summary>
        /// <param name="action"></param>
        public void RemoveLongPressAction(UnityAction action) {
            gameObject.GetOrAddComponent<UEClickHandler>().RemoveLongPressAction(action);
        }

        /// <summary>
        ///添加按下事件
        /// </summary>
        /// <param name="action"></param>
        public void AddPointerDownAction(UnityAction<GameObject> action) {
            // Same remove-then-add pattern as the click methods, with wrapped callbacks going to
            // the handler's downEvent.
            RemovePointerDownAction(action);
            var newAction = GetBaseEventDataAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.AddListener(newAction);
        }

        /// <summary>
        /// 移除按下事件
        /// </summary>
        /// <param name="action"></param>
        public void RemovePointerDownAction(UnityAction<GameObject> action) {
            var newAction = GetBaseEventDataAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.RemoveListener(newAction);
        }

        /// <summary>
        /// 添加按下事件
        /// </summary>
        /// <param name="action"></param>
        public void AddPointerDownAction(UnityAction action) {
            RemovePointerDownAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.AddListener(GetBaseEventDataAction(action));
        }

        /// <summary>
        /// 移除按下事件
        /// </summary>
        /// <param name="action"></param>
        public void RemovePointerDownAction(UnityAction action) {
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.RemoveListener(GetBaseEventDataAction(action));
        }

        public void AddPointerDownAction(UnityAction<BaseEventData> action) {
            RemovePointerDownAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.AddListener(action);
        }

        public void RemovePointerDownAction(UnityAction<BaseEventData> action) {
            gameObject.GetOrAddComponent<UEClickHandler>().downEvent.RemoveListener(action);
        }

        /// <summary>
        /// 添加抬起事件
        /// </summary>
        /// <param name="action"></param>
        public void AddPointerUpAction(UnityAction<GameObject> action) {
            // As for pointer down, but on upEvent.
            RemovePointerUpAction(action);
            var newAction = GetBaseEventDataAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.AddListener(newAction);
        }

        /// <summary>
        /// 移除抬起事件
        /// </summary>
        /// <param name="action"></param>
        public void RemovePointerUpAction(UnityAction<GameObject> action) {
            var newAction = GetBaseEventDataAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.RemoveListener(newAction);
        }

        /// <summary>
        /// 添加抬起事件
        /// </summary>
        /// <param name="action"></param>
        public void AddPointerUpAction(UnityAction action) {
            RemovePointerUpAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.AddListener(GetBaseEventDataAction(action));
        }

        /// <summary>
        /// 移除抬起事件
        /// </summary>
        /// <param name="action"></param>
        public void RemovePointerUpAction(UnityAction action) {
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.RemoveListener(GetBaseEventDataAction(action));
        }

        public void AddPointerUpAction(UnityAction<BaseEventData> action) {
            RemovePointerUpAction(action);
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.AddListener(action);
        }

        public void RemovePointerUpAction(UnityAction<BaseEventData> action) {
            gameObject.GetOrAddComponent<UEClickHandler>().upEvent.RemoveListener(action);
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="action"></param>
        public void AddBeginDragAction(UnityAction action) {
            RemoveBeginDragAction(action);
            // Drag callbacks go through AddTriggerListener with an event type instead of
            // UEClickHandler. No-argument callbacks are wrapped through the cache so that
            // RemoveBeginDragAction finds the same delegate.
            this.AddTriggerListener(EventTriggerType.BeginDrag , GetBaseEventDataAction(action));
        }

        public void RemoveBeginDragAction(UnityAction action) {
            this.RemoveTriggerListener(EventTriggerType.BeginDrag , GetBaseEventDataAction(action));
        }

        public void AddBeginDragAction(UnityAction<BaseEventData> action) {
            RemoveBeginDragAction(action);
            this.AddTriggerListener(EventTriggerType.BeginDrag , action);
        }

        public void RemoveBeginDragAction(UnityAction<BaseEventData> action) {
            this.RemoveTriggerListener(EventTriggerType.BeginDrag , action);
        }

        /// <summary>
        /// 拖拽
        /// </summary>
        /// <param name="action"></param>
        public void AddDragAction(UnityAction action) {
            RemoveDragAction(action);
            this.AddTriggerListener(EventTriggerType.Drag , GetBaseEventDataAction(action));
        }

        public void RemoveDragAction(UnityAction action) {
            this.RemoveTriggerListener(EventTriggerType.Drag , GetBaseEventDataAction(action));
        }

        public void AddDragAction(UnityAction<BaseEventData> action) {
            RemoveDragAction(action);
            this.AddTriggerListener(EventTriggerType.Drag , action);
        }

        public void RemoveDragAction(UnityAction<BaseEventData> action) {
            this.RemoveTriggerListener(EventTriggerType.Drag , action);
        }

        /// <summary>
        /// 结束拖拽事件
        /// </summary>
        /// <param name="action"></param>
        public void AddEndDragAction(UnityAction action) {
            RemoveEndDragAction(action);
            this.AddTriggerListener(EventTriggerType.EndDrag , GetBaseEventDataAction(action));
        }

        public void RemoveEndDragAction(UnityAction action) {
            this.RemoveTriggerListener(EventTriggerType.EndDrag , GetBaseEventDataAction(action));
        }

        public void AddEndDragAction(UnityAction<BaseEventData> action) {
            RemoveEndDragAction(action);
            this.AddTriggerListener(EventTriggerType.EndDrag , action);
        }

        public void RemoveEndDragAction(UnityAction<BaseEventData> action) {
            this.RemoveTriggerListener(EventTriggerType.EndDrag , action);
        }

        // 播放UI点击声音
        protected virtual void PlayClickSound() {
            PlaySoundByName(soundKey);
        }

        protected void PlaySoundByName(string name) {
            // A null or empty name returns silently; only a non-empty name with no OnPlayUISound
            // handler logs an error.
            if (!string.IsNullOrEmpty(name)) {
                if (UEDelegate.OnPlayUISound != null)
                    UEDelegate.OnPlayUISound.Invoke(name);
                else {
                    Debug.LogError("播放声音的委托未初始化:UEDelegate.OnPlayUISound");
                }
            }
        }
    }
}
