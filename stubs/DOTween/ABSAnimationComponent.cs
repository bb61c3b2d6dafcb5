// Replacement for DOTween's DG.Tweening.Core.ABSAnimationComponent: the base of animation components.
using UnityEngine;

namespace DG.Tweening.Core {
    // The library only derives from it (DOTweenAnimation_base); nothing more is needed.
    public abstract class ABSAnimationComponent : MonoBehaviour { }
}
