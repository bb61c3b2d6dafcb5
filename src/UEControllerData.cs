/*
 * Stores the nested animation setup of a UI page as a Unity asset: a list of controllers, each
 * holding a list of tabs, each holding a list of action data. Each constructor seeds its own list,
 * so a new asset starts with controller "c0", which holds tab "tab0", which holds one empty
 * UIActionData. Names left empty are generated by filling the lowest free number after a fixed
 * prefix. Adding a name that already exists logs an error and returns false without changing the
 * list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DRABELIA
{
    [CreateAssetMenu(fileName = "UEControllerData", menuName = "UE/UEControllerData", order = 1)]
    public class UEControllerData : ScriptableObject
    {
        public const int defaultControllerCount = 1; // 默认控制器数量
        public AutoPlayTimingType playTiming = AutoPlayTimingType.None; // 默认自动播放类型

        public List<UIControllerData> controllerData = new List<UIControllerData>();

        /// <summary>
        /// The field initializer leaves the list empty, so this always adds defaultControllerCount
        /// auto-named controllers when an instance is built.
        /// </summary>
        public UEControllerData()
        {
            if (controllerData.Count <= 0)
            {
                for (int i = 0; i < defaultControllerCount; i++)
                {
                    AddControllerData(string.Empty);
                }
            }
        }

        /// <summary>
        /// 添加UIController数据
        /// </summary>
        /// <param name="ctrlName"></param>
        public bool AddControllerData(string ctrlName)
        {
            // A null or empty name gets a generated one; any other name is used exactly as given.
            var autoName = string.IsNullOrEmpty(ctrlName) ? GetAutoCtrlName() : ctrlName;
            UIControllerData data = new UIControllerData() { ctrlName = autoName };
            // Keeps controller names unique: a duplicate is reported and dropped, and the caller
            // learns this only from the false result.
            if (GetControllerData(autoName) == null)
            {
                controllerData.Add(data);
                return true;
            }
            else
            {
                Debug.LogErrorFormat("添加控制器名称重复：{0}", autoName);
                return false;
            }
        }

        /// <summary>
        /// 获取指定名称的UIControllerData
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public UIControllerData GetControllerData(string name)
        {
            // The comparison is exact and case-sensitive. It returns the first match, or null when
            // no controller has that name.
            return controllerData.Where(a => a.ctrlName.Equals(name)).FirstOrDefault();
        }

        /// <summary>
        /// 获得自动递增的ctrl name
        /// </summary>
        /// <returns></returns>
        public string GetAutoCtrlName()
        {
            // The pattern also accepts a bare "c". That name's digit part is empty, so TryParse
            // fails and it is skipped.
            Regex reg = new Regex("^c\\d*$");

            List<int> existNumIds = new List<int>();
            foreach (var ctrlData in controllerData)
            {
                if (reg.IsMatch(ctrlData.ctrlName))
                {
                    int numId = 0;
                    // The pattern allows only one "c", so removing every "c" leaves just the
                    // digits, e.g. "c12" gives 12.
                    if (int.TryParse(ctrlData.ctrlName.Replace("c", ""), out numId))
                        existNumIds.Add(numId);
                }
            }

            if (existNumIds.Count > 0)
            {
                existNumIds.Sort();
                // Fills the lowest gap below the largest number. With c0 and c2, the sorted list
                // is [0,2], so i=1 is missing and "c1" is returned. With only c3, i=0 is missing
                // and "c0" is returned.
                for (int i = 0; i < existNumIds[existNumIds.Count - 1]; i++)
                {
                    if (!existNumIds.Contains(i)) return "c" + i;
                }

                // There are no gaps, e.g. [0,1], so the name continues after the largest number as
                // "c2".
                return "c" + (existNumIds[existNumIds.Count - 1] + 1);
            }
            else
            {
                // No controller has a numbered name yet, so numbering starts at zero.
                return "c0";
            }
        }
    }

    [Serializable]
    /// <summary>
    /// 一个页面所有的控制器数据
    /// </summary>
    public class UIControllerData
    {
        public const int defaultTabCount = 1; // 默认页签数量

        public string ctrlName; // 控制器名称
        public AutoPlayTimingType autoPlayType; // 自动播放类型

        public List<ControllerTabData> controllerTabData = new List<ControllerTabData>();

        /// <summary>
        /// Every new controller starts with one auto-named tab, which is "tab0" because the list is
        /// still empty.
        /// </summary>
        public UIControllerData()
        {
            if (controllerTabData.Count <= 0)
            {
                AddControllerTabData(string.Empty);
            }
        }

        public int TabCount => controllerTabData.Count;

        /// <summary>
        /// 添加Tab
        /// </summary>
        /// <param name="tabName"></param>
        public bool AddControllerTabData(string tabName)
        {
            var autoName = string.IsNullOrEmpty(tabName) ? GetAutoTabName() : tabName;
            ControllerTabData data = new ControllerTabData() { tabName = autoName };

            // This GetControllerData searches tabs, not controllers, so tab names stay unique
            // within this controller only.
            if (GetControllerData(autoName) == null)
            {
                controllerTabData.Add(data);
                return true;
            }
            else
            {
                Debug.LogErrorFormat("添加页签名称重复：{0}", autoName);
                return false;
            }
        }

        /// <summary>
        /// 获取指定名称的ControllerTabData
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ControllerTabData GetControllerData(string name)
        {
            return controllerTabData.Where(a => a.tabName.Equals(name)).FirstOrDefault();
        }

        /// <summary>
        /// 获得自动递增的tab name
        /// </summary>
        /// <returns></returns>
        public string GetAutoTabName()
        {
            // Uses the same gap-filling scheme as controller names, with a "tab" prefix. For
            // example, if only "tab1" exists, the result is "tab0".
            Regex reg = new Regex("^tab\\d*$");

            List<int> existNumIds = new List<int>();
            foreach (var tabData in controllerTabData)
            {
                if (reg.IsMatch(tabData.tabName))
                {
                    int numId = 0;
                    if (int.TryParse(tabData.tabName.Replace("tab", ""), out numId))
                        existNumIds.Add(numId);
                }
            }

            if (existNumIds.Count > 0)
            {
                existNumIds.Sort();
                for (int i = 0; i < existNumIds[existNumIds.Count - 1]; i++)
                {
                    if (!existNumIds.Contains(i)) return "tab" + i;
                }

                return "tab" + (existNumIds[existNumIds.Count - 1] + 1);
            }
            else
            {
                return "tab0";
            }
        }

        /// <summary>
        /// Swaps the tab with the one before it, so a tab's index is its display order.
        /// </summary>
        public void MoveTabUp(int index)
        {
            UEUtility.SwapListItem(controllerTabData, index, index - 1);
        }

        /// <summary>
        /// Swaps the tab with the one after it, which is the mirror of MoveTabUp.
        /// </summary>
        public void MoveTabDown(int index)
        {
            UEUtility.SwapListItem(controllerTabData, index, index + 1);
        }
    }

    [Serializable]
    /// <summary>
    /// 一个tab拥有的所有动画数据
    /// </summary>
    public class ControllerTabData
    {
        public string tabName; // tab展示的文字
        public float delayTime = 0; // 播放延迟时间
        public bool ignore = false; // 播放时间轴时，是否跳过此tab

        public List<UIActionData> uiActionData = new List<UIActionData>();

        /// <summary>
        /// Each new tab holds one default UIActionData, so its action list is never empty when
        /// created.
        /// </summary>
        public ControllerTabData()
        {
            if (uiActionData.Count <= 0)
            {
                uiActionData.Add(new UIActionData());
            }
        }
    }
}
