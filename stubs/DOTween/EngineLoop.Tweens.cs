// Replacement for DOTween's update loop: the engine stand-in's frame steps the tweens.
namespace UnityEngine {
    public static partial class EngineLoop {
        static partial void StepTweens() { DG.Tweening.TweenManager.Step(); }
        static partial void ResetTweens() { DG.Tweening.TweenManager.Reset(); }
    }
}
