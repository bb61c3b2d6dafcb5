using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// Values are stored by position; append new types at the end to keep saved data valid.
    /// </summary>
    public enum UEAnimationType
    {
        None,//无
        LocalMove,//位置动画
        LocalRotate,//角度动画
        Scale,//缩放动画
        Color,//颜色动画
        Fade,//淡动画
        Text,//文本动画
        TextNum,//数量动画
        ShakePosition,//颤抖动画
        ShakeRotation,
        ShakeScale,
        Slider,//滑块动画
    }
}
