/*
 * Adds sound playback to a UnityEngine.UI Dropdown on the same object. FillContent runs the base
 * setup first and then attaches three handlers. A click action passes dropSound to PlaySoundByName
 * and hooks the open list's scroll events. One shared scroll handler serves every list, and a
 * value-changed handler plays itemSelectedSound. Each handler falls back to soundKey when its own
 * key is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRABELIA
{
    [RequireComponent(typeof(Dropdown))]
    public class UEDropdown : UEElement
    {
        private Dropdown _dropdown;
        public Dropdown dropdown
        {
            get
            {
                // The component is looked up on first read and cached after that; Unity's null
                // check also triggers a fresh lookup if the cached component was destroyed.
                if (_dropdown == null) _dropdown = GetComponent<Dropdown>();
                return _dropdown;
            }
        }

        public int value
        {
            get { return dropdown.value; }
            // Assigning a different index fires the dropdown's onValueChanged, so the
            // item-selected sound added in FillContent also plays for changes made from code.
            set { dropdown.value = value; }
        }

        public string dropSound;
        public string itemSelectedSound;
        public string scrollviewMoveSound;
        public override void FillContent()
        {
            base.FillContent();
            // Kept as one delegate object so the RemoveListener calls below match it by reference;
            // a fresh lambda at each site would never match, and the listeners would pile up on
            // every open.
            UnityAction<Vector2> listMoveSound = value =>
            {
                string _soundKey = soundKey;
                if (!string.IsNullOrEmpty(scrollviewMoveSound))
                {
                    _soundKey = scrollviewMoveSound;
                }
                PlaySoundByName(_soundKey);
            };
            AddClickAction((GameObject obj) =>
            {
                string _soundKey = soundKey;
                if (!string.IsNullOrEmpty(dropSound))
                {
                    _soundKey = dropSound;
                }
                PlaySoundByName(_soundKey);
                // The dropdown opened its list on this click, before this handler. The list is a
                // copy of the template, and a copy keeps no listener added at run time, so each
                // open list gets it here.
                foreach (var list in GetComponentsInChildren<ScrollRect>())
                {
                    list.onValueChanged.RemoveListener(listMoveSound);
                    list.onValueChanged.AddListener(listMoveSound);
                }
            });
            if (dropdown.template != null)
            {
                var comp = dropdown.template.GetComponent<ScrollRect>();
                if (comp != null)
                {
                    comp.onValueChanged.AddListener(listMoveSound);
                }
            }
            dropdown.onValueChanged.AddListener(index =>
            {
                //点击下拉选项是会触发
                string _soundKey = soundKey;
                if (!string.IsNullOrEmpty(itemSelectedSound))
                {
                    _soundKey = itemSelectedSound;
                }
                PlaySoundByName(_soundKey);
            });
        }

        /// <summary>
        /// 添加下拉框值变化事件
        /// </summary>
        public void AddValueChangedAction(UnityAction<int> action)
        {
            if (dropdown != null)
            {
                // Removing first keeps the same delegate from being registered twice when this is
                // called again with it.
                dropdown.onValueChanged.RemoveListener(action);
                dropdown.onValueChanged.AddListener(action);
            }
        }

        /// <summary>
        /// 移除下拉框值变化事件
        /// </summary>
        public void RemoveValueChangedAction(UnityAction<int> action)
        {
            if (dropdown != null) dropdown.onValueChanged.RemoveListener(action);
        }
    }
}
