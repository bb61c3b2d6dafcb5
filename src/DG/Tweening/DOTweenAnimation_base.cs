/*
 * Declares an abstract subclass of ABSAnimationComponent that adds no members, so it is usable
 * only through further subclasses.
 */
namespace DG.Tweening
{
    using DG.Tweening.Core;
    using DG.Tweening.Core.Easing;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    public abstract class DOTweenAnimation_base : ABSAnimationComponent{
    }
}
