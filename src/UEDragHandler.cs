using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// Marker: CustomInputModule passes a drag through only to objects with this, a ScrollRect or
    /// a LoopScrollRect.
    /// </summary>
    public class UEDragHandler : MonoBehaviour
    {
    }
}
