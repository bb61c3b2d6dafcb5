/*
 * Adds sound playback to a TextMeshPro dropdown on the same object, in the same shape as the
 * UnityEngine.UI version. FillContent attaches a click handler that plays dropSound and also hooks
 * every open list's ScrollRect. One shared scroll handler plays scrollviewMoveSound on the
 * template and on each list, and a value-changed handler plays itemSelectedSound. Each handler
 * falls back to soundKey when its own key is empty.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    [RequireComponent(typeof(TMPro.TMP_Dropdown))]
    public class UETMPDropdown : UEElement
    {
        private TMPro.TMP_Dropdown _dropdown;
        public TMPro.TMP_Dropdown dropdown 
        { 
            get {
                if (_dropdown == null) _dropdown = GetComponent<TMPro.TMP_Dropdown>();
                  return _dropdown;
            } 
        }
        
        public int value 
        {           
            get { return dropdown.value; }
            // TMP_Dropdown fires onValueChanged when the index changes, so assigning a new value
            // here also plays the item-selected sound.
            set { dropdown.value = value; }
        }

        public string dropSound;
        public string itemSelectedSound;
        public string scrollviewMoveSound;
        public override void FillContent()
        {
            base.FillContent();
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
                    // GetComponentsInChildren returns only active objects by default, so lists
                    // that are not shown are skipped. Removing first keeps a list that is found
                    // again on a later click from getting the handler twice.
                    list.onValueChanged.RemoveListener(listMoveSound);
                    list.onValueChanged.AddListener(listMoveSound);
                }
            });
            // With no template, or no ScrollRect on the template, only the click and value
            // handlers are set up.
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
                // RemoveListener matches by delegate reference, so this guard against duplicates
                // works only when callers pass the same delegate object each time.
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
