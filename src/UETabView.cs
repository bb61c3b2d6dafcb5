/*
 * A tab control that pairs the i-th button under a button group with the i-th panel under a panel
 * group; both groups are found by name when not assigned. Selecting a tab hides every panel,
 * deselects every button, clamps the index and then shows the chosen pair. The button and panel
 * arrays are built lazily and dropped whenever count is set. FillContent routes each button's
 * click through an optional check function, with a feedback callback when the check refuses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

namespace DRABELIA
{
	[RequireComponent(typeof(UETabView))]
	public class UETabView : UEContainer
	{
		public bool allowSwitchOff = false;

		[SerializeField]
		private UEContainer _buttonGroup = null;
		[SerializeField]
		private UEContainer _panelGroup = null;

		[SerializeField]
		private int _currentIndx = -1;

		private UEButton[] _buttons;
		private UEContainer[] _panels;
		//两个action 一个用于测试是否可以切换 一个用于不可切换的时候的反馈
		private Func<int, bool> CheckAcion = null;
		private Action<int> noSwitchAction = null;

		/// <summary>
		/// The count comes from the button group alone, and the panel group is resized to match.
		/// Setting it does nothing when the button group is missing or has no children.
		/// </summary>
		public int count
		{
			get { return buttonGroup != null ? buttonGroup.transform.childCount : 0; }
			set
			{
				if (buttonGroup == null || buttonGroup.transform.childCount == 0)
					return;
				buttonGroup.transform.SetChildCount(value, true);
				if (panelGroup != null)
					panelGroup.transform.SetChildCount(value, true);
				// Clearing the cached arrays makes buttons and panels rebuild at the new size on
				// next access.
				_buttons = null;
				_panels = null;
			}
		}


		public int currentIndex
		{
			get { return _currentIndx; }
			set
			{
				if (_currentIndx == value)
                {
                    return;
                } 
				for (int i = 0; i < panels.Length; i++)
					panels[i].gameObject.SetActive(false);
				for (int i = 0; i < buttons.Length; i++)
				{
					SetSelect(buttons[i], false);
				}
				// Example: with 3 tabs, a value of 7 selects tab 2, and -5 selects tab 0 unless
				// allowSwitchOff is set.
				_currentIndx = value;
				if (_currentIndx >= count)
					_currentIndx = count - 1;
				// Below zero means no tab when allowSwitchOff is set or there is no tab; otherwise
				// the first tab is used.
				if (_currentIndx < 0)
					_currentIndx = allowSwitchOff || count == 0 ? -1 : 0;
				if (_currentIndx >= 0)
				{
					SetSelect(buttons[_currentIndx], true);
					panels[_currentIndx].gameObject.SetActive(true);
				}
			}
		}

		public UEContainer buttonGroup
		{
			get
			{
				if (_buttonGroup == null)
					_buttonGroup = transform.FindUEComponent<UEContainer>("ButtonGroup");
				return _buttonGroup;
			}
			set
			{
				_buttonGroup = value;
			}
		}

		public UEContainer panelGroup
		{
			get
			{
				if (_panelGroup == null)
					_panelGroup = transform.FindUEComponent<UEContainer>("ContainerGroup");
				return _panelGroup;
			}
			set
			{
				_panelGroup = value;
			}
		}

		public UEButton[] buttons
		{
			get
			{

				if (_buttons == null)
				{
					_buttons = new UEButton[count];
					for (int i = 0; i < _buttons.Length; i++)
						_buttons[i] = buttonGroup.transform.GetChildComponent<UEButton>(i);
				}
				return _buttons;
			}
		}

		public UEContainer[] panels
		{
			get
			{
				if (_panels == null)
				{
					// Sized from the button count, so both arrays have the button group's length.
					_panels = new UEContainer[count];

					for (int i = 0; i < _panels.Length; i++) 
						_panels[i] = panelGroup.transform.GetChildComponent<UEContainer>(i);
				}
				return _panels;
			}
		}

		public override void FillContent()
		{
			base.FillContent();
			if (!allowSwitchOff)
			{
				if (currentIndex < 0)
					currentIndex = 0;
			}
			for (var i = 0; i < buttons.Length; i++)
			{
				// The loop variable is copied so that each click handler keeps its own index
				// rather than the final value of i.
				int idx = i;
				buttons[i].AddClickAction(() =>
				{
					if (isCanSwitch(idx)) currentIndex = idx;
                    else
                    {
						if (noSwitchAction != null)
							noSwitchAction(idx);
					}
				});
			}
		}

		/// <summary>
		/// A selected button shows its selectNode and hides its title and its background Image;
		/// deselecting reverses all three.
		/// </summary>
		private void SetSelect(UEButton button, bool select)
		{
            if (button.selectNode != null)
				button.selectNode.gameObject.SetActive(select);        //点击状态
            if (button.title != null)
				button.title.gameObject.SetActive(!select);        //正常状态文本

            UnityEngine.UI.Image bkg = null;
            if (button.gameObject.HasComponent<UnityEngine.UI.Image>(out bkg, false))
                bkg.enabled = !select;      //正常状态背景读底图
        }

        #region
        public void Reset()
        {
            currentIndex = allowSwitchOff ? -1 : 0;
        }

		/// <summary>
        /// 为切换按钮设置额外的切换检测事件和不可切换的返回回调
        /// </summary>
        /// <param name="fun"></param>
        /// <param name="action"></param>
		public void SetCheckConditionAction(Func<int, bool> fun, Action<int> action = null)
        {
			CheckAcion = fun;
			noSwitchAction = action;
        }

		bool isCanSwitch(int index)
        {
			if (CheckAcion != null)
				return CheckAcion(index);

			return true;
        }
        #endregion
    }
}
