/*
 * Turns a UEControllerData asset into playable timelines and runs them. At Awake, UEController
 * copies the asset and builds one UIController per named entry, filling it with ControllerTab
 * steps made of UIActions found through UIActionFactory, then plays the controllers whose
 * autoPlayType matches Awake, OnEnable or Start. A tab's Open waits delayTime through
 * UETimerManager if it is positive, starts every action with CheckActionDone as its callback, and
 * calls the stored done callback once as many callbacks have arrived as there are actions.
 * Lookups, play and parameter calls only see controllers after Init has run in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using DRABELIA;
using UnityEngine;
using System;
using DG.Tweening;

namespace DRABELIA
{
    public class ControllerTab
    {
        public string name;
        public float delayTime;
        public bool ignore;

        public List<UIAction> openActions = new List<UIAction>();
        /// <summary>
        /// Set by Open and called by Close, so each Open's caller hears once when the tab ends.
        /// </summary>
        Action doneCall = null;
        /// <summary>
        /// Counts finished actions; with 3 actions, the third CheckActionDone makes it 3, which
        /// reaches openActions.Count and closes the tab.
        /// </summary>
        private int doneCount;
        /// <summary>
        /// Holds the timer key only while the tab is waiting out delayTime; CallAllAction clears
        /// it, and EndImmediately tests it.
        /// </summary>
        private string delayKey;

        public ControllerTab(string name, float delayTime)
        {
            this.name = name;
            this.delayTime = delayTime;
        }

        public void AddAction(UIAction action)
        {
            // Dropping null keeps openActions.Count equal to the number of actions that will call
            // back, which CheckActionDone relies on.
            if (action == null)
                return;

            openActions.Add(action);
        }
        /// <summary>
        /// 获取定义在编辑区的动作
        /// </summary>
        public UIAction GetUIAction(int index)
        {
            if (index >= 0 && index < openActions.Count)
                return openActions[index];
            return null;
        }
        /// <summary>
        /// 执行动作
        /// </summary>
        public void Open(Action call)
        {
            // Stored before the ignore check, so an ignored tab still reports done at once through
            // Close.
            doneCall = call;
            if (ignore)
            {
                Close();
                return;
            }

            if (delayTime > 0f)
            {
                // A new key per Open lets EndImmediately cancel exactly this wait.
                delayKey = Guid.NewGuid().ToString();
                UETimerManager.Instance.DelayInvoke(delayKey,delayTime, CallAllAction);
            }
            else
                CallAllAction();
        }

        void CallAllAction()
        {
            // Cleared first, so EndImmediately no longer treats the tab as waiting once its
            // actions have started.
            delayKey = string.Empty;
            if (openActions != null && openActions.Count > 0)
            {
                for (int i = 0; i < openActions.Count; i++)
                    openActions[i].DoAction(CheckActionDone);
            }
            else
            {
                // With no actions, this one call makes doneCount 1, which is at least 0, so the
                // tab closes at once and the timeline does not stall.
                CheckActionDone();
            }
        }
        /// <summary>
        /// Called from EndImmediately; it runs the same steps as the overload without a parameter.
        /// </summary>
        void CallAllAction(bool doneImmediately)
        {
            delayKey = string.Empty;
            if (openActions != null && openActions.Count > 0)
            {
                for (int i = 0; i < openActions.Count; i++)
                    openActions[i].DoAction(CheckActionDone);
            }
            else
            {
                CheckActionDone();
            }
        }

        public void CheckActionDone()
        {
            doneCount++;
            if (doneCount >= openActions.Count)
            {
                Close();
            }
        }
        /// <summary>
        /// 立即执行所有动作
        /// </summary>
        public void EndImmediately()
        {
            // Only a tab still in its delay runs its actions now; the timer is cancelled first, so
            // they do not run a second time when it fires. Actions already running are left to end.
            if(!string.IsNullOrEmpty(delayKey))
            {
                UETimerManager.Instance.CancelDelayInvoke(delayKey);
                CallAllAction(true);
            }
        }
        public void Close()
        {
            // The count is cleared before doneCall runs, so a callback that opens the tab again
            // starts from zero.
            doneCount = 0;
            if (doneCall != null)
                doneCall();
        }
        public void Reset()
        {
            // Resets the count and every action, but keeps doneCall and any pending delay timer.
            doneCount = 0;
            for(int i=0;i<openActions.Count;i++)
            {
                openActions[i].Reset();
            }
        }

        public void Revert()
        {
            // An ignored tab ran nothing, so it has nothing to undo.
            if (ignore)
                return;
            // Reverse order undoes later actions first: for a tab that shows a panel and then
            // moves its icon, the move is undone before the panel is hidden.
            for(int i = openActions.Count - 1; i >= 0; i--)
            {
                openActions[i].Revert();
            }
        }
    }

    /// <summary>
    /// UEController
    /// </summary>
    [AddComponentMenu("UE/UE Controller")]
    public class UEController : MonoBehaviour
    {
        //存储动效的ScriptableObject资源，唯一资源索引
        public UEControllerData ueControllerData;

        private List<UIController> controllers = new List<UIController>();
        public List<UIController> Controllers
        {
            get
            {
                return controllers;
            }
        }
        /// <summary>
        /// These stay null until Init has run; PlayControllers skips null.
        /// </summary>
        private UIController[] awakePlayCtrl;
        private UIController[] onEnablePlayCtrl;
        private UIController[] startPlayCtrl;
        private void Awake()
        {
            // Init must come before the Awake play, since it builds the arrays. Unity runs Awake
            // once, OnEnable on every activation, and Start once, so OnEnable controllers replay
            // each time the object is enabled.
            Init();
            PlayControllers(awakePlayCtrl);
        }
        private void OnEnable()
        {
            PlayControllers(onEnablePlayCtrl);
            
        }
        private void Start()
        {
            PlayControllers(startPlayCtrl);
        }
        #region 初始化资源
        private void Init()
        {
            if (ueControllerData == null)
                return;

            // Works on a copy, so the go values resolved below are written into the copy and not
            // into ueControllerData itself.
            var data = Instantiate(ueControllerData);

            // Clearing first keeps a second Init from adding every controller twice.
            controllers.Clear();

            for (int i = 0; i < data.controllerData.Count; i++)
            {
                var uiCtrldata = data.controllerData[i];
                //添加并获取的controller
                var ctrl = AddController(uiCtrldata.ctrlName, uiCtrldata.autoPlayType);
                // A controller without a name is not added, so its tabs are skipped.
                if (ctrl == null)
                    continue;
                for (int j = 0; j < uiCtrldata.controllerTabData.Count; j++)
                {
                    var uiCtrlTabData = uiCtrldata.controllerTabData[j];
                    //添加并获取的Tab
                    var tab = ctrl.AddTab(uiCtrlTabData.tabName, uiCtrlTabData.delayTime);
                    tab.ignore = uiCtrlTabData.ignore;
                    for (int k = 0; k < uiCtrlTabData.uiActionData.Count; k++)
                    {
                        var actionData = uiCtrlTabData.uiActionData[k];
                        // A go already set in the data is used as is; otherwise gameObjectPath is
                        // looked up from this transform, such as "Panel/Icon" under Page. An empty
                        // path or a failed lookup leaves go null, and the action is still created.
                        if (actionData.go == null)
                        {
                            var cpt = string.IsNullOrEmpty(actionData.gameObjectPath) ? null : transform.FindComponent<Transform>(actionData.gameObjectPath);
                            actionData.go = cpt == null ? null : cpt.gameObject;
                        }
                        tab.AddAction(UIActionFactory.CreateUIAction(actionData));
                    }
                }
            }
            // A controller whose timing matches none of these three only plays when Play, PlayAll
            // or a RePlay method is called.
            awakePlayCtrl = controllers.Where(a => a.autoPlayType.Equals(AutoPlayTimingType.Awake)).ToArray();
            onEnablePlayCtrl = controllers.Where(a => a.autoPlayType.Equals(AutoPlayTimingType.OnEnable)).ToArray();
            startPlayCtrl = controllers.Where(a => a.autoPlayType.Equals(AutoPlayTimingType.Start)).ToArray();
        }

        UIController AddController(string ctrlName, AutoPlayTimingType autoPlayType)
        {
            if (string.IsNullOrEmpty(ctrlName))
                return null;

            // Names are not checked for duplicates; GetController by name returns the first one
            // added.
            var ctrl = new UIController(ctrlName, autoPlayType);
            controllers.Add(ctrl);
            return ctrl;
        }
        #endregion

        #region controller相关操作

        public UIController GetController(string ctrlName)
        {
            // Gives null when no controller has that name; ctrlName is never empty here, because
            // Init skips unnamed controllers.
            return Controllers.Where(a => a.ctrlName.Equals(ctrlName)).FirstOrDefault();
        }

        public UIController GetController(int index)
        {
            if (index >= 0 && index < controllers.Count)
                return controllers[index];
            return null;
        }


        void PlayControllers(UIController[] ctrls)
        {
            if (ctrls != null)
            {
                for (int i = 0; i < ctrls.Length; i++)
                {
                    ctrls[i].Play();
                }
            }
        }

        public void Play(string ctrlName)
        {
            var ctrl = GetController(ctrlName);
            if (ctrl != null)
                ctrl.Play();
        }
        public void Play(int index)
        {
            var ctrl = GetController(index);
            if (ctrl != null)
                ctrl.Play();
        }
        public void PlayAll()
        {
            for (int i = 0; i < controllers.Count; i++) { controllers[i].Play(); }
        }
        public void RePlay(string ctrlName)
        {
            var ctrl = GetController(ctrlName);
            if (ctrl != null)
                ctrl.RePlay();
        }
        public void RePlay(int index)
        {
            var ctrl = GetController(index);
            if (ctrl != null)
                ctrl.RePlay();
        }
        public void RePlayAll()
        {
            for (int i = 0; i < controllers.Count; i++) { controllers[i].RePlay(); }
        }
        public void Revert()
        {
            // Playing means some controller's selectedIndex is not -1; in that case nothing is
            // reverted and an error is logged.
            if (isPlaying())
            {
                Debug.LogError("UEController正在播放中，不可Revert!");
            }
            else
            {
                for (int i = 0; i < controllers.Count; i++)
                {
                    controllers[i].Revert();
                }
            }
        }
        public bool isPlaying()
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                if (!controllers[i].selectedIndex.Equals(-1))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Routes every PlayAudio action's sound through the given function.
        /// </summary>
        public void SetPlayAudioFanc(Action<string> fanction)
        {
            // Reaches only actions that Init has already built, so it has an effect only after
            // Awake.
            for (int i = 0; i < controllers.Count; i++)
            {
                for (int j = 0; j < controllers[i].ctrlTabList.Count; j++)
                {
                    for (int k = 0; k < controllers[i].ctrlTabList[j].openActions.Count; k++)
                    {
                        UIAction action = controllers[i].ctrlTabList[j].openActions[k];
                        if (action is UIActionPlayAudio)
                        {
                            (action as UIActionPlayAudio).SetPlayAudio(fanction);
                        }
                    }
                }
            }
        }
        #endregion

        #region action相关操作
        /// <summary>
        /// 设置动作参数
        /// </summary>
        public void SetCtrlActionParam(string ctrlName, int tabIndex, int actionIndex, object param)
        {
            var action = GetUIAction(ctrlName, tabIndex, actionIndex);
            if (action != null)
                action.SetParam(param);
        }

        /// <summary>
        /// Each level that is not found logs the name or index that failed and returns null, so
        /// SetCtrlActionParam does nothing for a bad address.
        /// </summary>
        public UIAction GetUIAction(string ctrlName, int tabIndex, int actionIndex)
        {
            var controller = GetController(ctrlName);

            if (controller != null)
            {
                var tab = controller.GetTab(tabIndex);
                if (tab != null)
                {
                    var action = tab.GetUIAction(actionIndex);
                    if (action != null)
                        return action;
                    else
                        Debug.LogErrorFormat("Get UIAction failed,actionIndex={0}", actionIndex);
                }
                else
                {
                    Debug.LogErrorFormat("Get ControllerTab failed,tabIndex={0}", tabIndex);
                }
            }
            else
            {
                Debug.LogErrorFormat("Get UEController failed,ctrlName={0}", ctrlName);
            }

            return null;
        }
        #endregion
    }
}
