using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 容器类，包含list,tabs等
    /// 这是父类，这里并没有添加公共的属性和方法
    /// </summary>
    public class UEContainer : UEElement
    {
        
    }
}
