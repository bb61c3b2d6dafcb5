/*
 * Enumerates the kinds of UI control an action can perform; each Description attribute carries the
 * Chinese display label for its value.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    public enum UIActionType
    {
        [Description("显示控制")] Display,// 显示控制
        [Description("位置控制")] Position,// 位置控制
        [Description("置灰控制")] SetGray,// 置灰控制
        [Description("音效控制")] PlayAudio,// 音效控制
        [Description("特效控制")] PlayEffect,// 特效控制
        [Description("动画控制")] PlayAnimation,// 动画控制
        [Description("触控控制")] Touch,// 触控控制
        [Description("事件控制")] Event,// 事件控制
    }
}
