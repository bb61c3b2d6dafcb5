/*
 * Makes its child buttons act as a group where at most one is selected. FillContent hooks each
 * button's click to an optional check: if the check passes, the button's index goes through the
 * currentIndex setter, and if it fails, the rejection callback gets that index. The setter clears
 * every button, clamps the index and selects the result. The check and callback are read when a
 * click happens, so SetCheckConditionAction can be called before or after FillContent.
 */
using System;
using UnityEngine;
namespace DRABELIA
{
    
    /// <summary>
    /// 按钮组
    /// </summary>
    [AddComponentMenu("UE/UE ButtonGroup")]
    public class UEButtonGroup : UEContainer
    {
        [Header("允许不选中任何按钮")]
        public Boolean allowSwitchOff;
        [Header("是否控制按钮背景")]
        public Boolean selectedDisplayBackground;
        [SerializeField]
        private Int32 _currentIndx = -1;

        private UEButton[] _buttons;
        public UEButton[] buttons
        {
            get
            {
                // Found once and cached, inactive children included; buttons added later are not
                // picked up.
                if (_buttons == null)
                    _buttons = transform.GetComponentsInChildren<UEButton>(true);
                return _buttons;
            }
        }

        private Func<Int32,Boolean> CheckAcion = null;

        private Action<Int32> noSwitchAction = null;
        public override void FillContent()
        {
            base.FillContent();
            for (int i = 0; i < buttons.Length; i++)
            {
                // A copy of the loop variable, so each click closure keeps its own index.
                Int32 idx = i;
                buttons[i].AddClickAction(() =>
                {
                    if (isCanSwitch(idx))
                        currentIndex = idx;
                    else
                        noSwitchAction?.Invoke(idx);
                });
            }
            // Sends the serialized index through the setter so it is clamped and shown.
            this.currentIndex = _currentIndx;
        }

        public void Reset()
        {
            currentIndex = allowSwitchOff ? -1 : 0;
        }

        /// <summary>
        /// 当前选中的按钮
        /// </summary>
        public Int32 currentIndex
        {
            get
            {
                return _currentIndx;
            }
            set
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].SetSelect(false, selectedDisplayBackground);
                }
                _currentIndx = value;
                // With 3 buttons, a value of 5 clamps to 2; a value of -3 becomes -1 if switching
                // off is allowed, otherwise 0.
                if (_currentIndx < 0)
                    _currentIndx = allowSwitchOff ? -1 : 0;
                // With no buttons, this gives -1, so nothing is selected.
                _currentIndx = Mathf.Min(_currentIndx, buttons.Length - 1);
                if (_currentIndx > -1)
                    buttons[_currentIndx].SetSelect(true, selectedDisplayBackground);
            }
        }
        public void SetCheckConditionAction(Func<Int32,Boolean> fun, Action<Int32> action = null)
        {
            CheckAcion = fun;
            noSwitchAction = action;
        }
        private Boolean isCanSwitch(Int32 index)
        {
            // With no check set, every click switches.
            if (CheckAcion != null)
                return CheckAcion( index);
            return true;
        }
    }
}
