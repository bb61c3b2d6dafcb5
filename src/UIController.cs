/*
 * Runs a list of tabs in order: Play opens tab 0, each tab calls PageDone when it finishes, and
 * PageDone opens the next until the last one fires OnComplete and then Reset. _selectedIndex and
 * currentPage track the running tab, with -1 meaning none. RePlay reverts every tab before
 * starting again from tab 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
    public class UIController
    {
        public string ctrlName;//控制器名称
        public List<ControllerTab> ctrlTabList = new List<ControllerTab>();//控制的状态列表
        public AutoPlayTimingType autoPlayType = AutoPlayTimingType.None;//自动播放的时机


        public int pageCount//状态的数量
        {
            get
            {
                return ctrlTabList.Count;
            }
        }
        public int selectedIndex//现在选择的页面
        {
            get
            {
                return _selectedIndex;
            }
        }

        public event Action OnComplete;



        private ControllerTab currentPage;
        /// <summary>
        /// Stays -1 until a tab is opened; Reset and Revert set it back to -1.
        /// </summary>
        private int _selectedIndex = -1;

        public UIController(string ctrlName, AutoPlayTimingType autoPlayType)
        {
            this.ctrlName = ctrlName;
            this.autoPlayType = autoPlayType;
        }
        //设置当前页面
        public void SetSelectedIndex(int index)
        {

            // An index at or past pageCount is ignored, so nothing opens and the index is
            // unchanged.
            if (index < pageCount)
            {
                _selectedIndex = index;
                ChangePage(_selectedIndex);
            }
        }

        private void ChangePage(int index)
        {
            currentPage = ctrlTabList[index];
            // PageDone is passed as the tab's completion callback, which is what advances the
            // sequence.
            currentPage.Open(PageDone);
        }
        /// <summary>
        /// 添加Tab页
        /// </summary>
        /// <param name="name"></param>
        /// <param name="delayTime"> 延迟时间，有的状态需要立即切换完成，但是有的状态则是需要延迟环节更衣</param>
        /// <returns></returns>
        public ControllerTab AddTab(string name, float delayTime)
        {
            ctrlTabList.Add(new ControllerTab(name, delayTime));
            // Returns the tab just added so the caller can configure it.
            return ctrlTabList[ctrlTabList.Count - 1];
        }
        public ControllerTab GetTab(int index)
        {
            if (index >= 0 && index < pageCount)
            {
                return ctrlTabList[index];
            }
            return null;
        }

        public void AddComplete(Action action)
        {
            OnComplete += action;
        }
        public void RemoveComplete(Action action)
        {
            OnComplete -= action;
        }


        #region 操作函数


        //播放Controller动画，从index=0开始
        public void Play()
        {
            SetSelectedIndex(0);
        }
        //重新播放动画
        public void RePlay()
        {
            // Revert runs first so the tabs' earlier changes are undone before the sequence starts
            // over.
            Revert();
            SetSelectedIndex(0);
        }



        /// <summary>
        /// 当状态控制切换动画完成时的回调
        /// </summary>
        private void PageDone()
        {
            //播放下一个页面
            if (selectedIndex < pageCount - 1)
            {
                // Example: with three tabs, finishing tab 1 opens tab 2; finishing tab 2 fails the
                // test and takes the completion branch.
                SetSelectedIndex(selectedIndex + 1);
            }
            else
            {
                Debug.Log("所有的控制状态执行完毕");
                if (OnComplete != null)
                {
                    // Handlers run before Reset, so they still see the last tab's index as
                    // selectedIndex.
                    OnComplete();
                }
                //结束播放所有动画
                Reset();
            }

        }
        /// <summary>
        /// 立即结束播放动画
        /// </summary>
        public void EndImmediately()
        {
            // Acts only on the tab that is currently open.
            currentPage.EndImmediately();

        }

        public void Reset()
        {
            currentPage = null;
            _selectedIndex = -1;
            for (int i = 0; i < ctrlTabList.Count; i++)
            {
                ctrlTabList[i].Reset();
            }

        }
        /// <summary>
        /// 撤销动作
        /// </summary>
        public void Revert()
        {
            _selectedIndex = -1;
            // Tabs are reverted last to first, so when several tabs touched the same object the
            // earliest saved state is restored last and wins; currentPage is left as it was.
            for (int i = ctrlTabList.Count - 1; i >= 0; i--)
            {
                ctrlTabList[i].Revert();
            }

        }
        #endregion








    }

}
