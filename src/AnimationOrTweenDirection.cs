using UnityEngine;
using DG.Tweening;

namespace DRABELIA
{
    /// <summary>
    /// Numeric values matter: -1 and 1 act as signs for direction, 0 flips the current one.
    /// </summary>
    [DoNotObfuscateUGUI]
    public enum AnimationOrTweenDirection
    {
        /// <summary>
        /// 天然的动画方向为逆向
        /// </summary>
        Reverse = -1,
        /// <summary>
        /// 按照反方向切换播放
        /// </summary>
        Toggle = 0,
        /// <summary>
        /// 天然的动画方向为顺向
        /// </summary>
        Forward = 1,
    }
}
