using UnityEngine;

namespace DRABELIA {
    /// <summary>
    /// 空组件，用于分组
    /// </summary>
    public class UEEmpty : UEElement {
    }
}
