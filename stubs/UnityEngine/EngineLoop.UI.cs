// Stand-in for Unity's player loop (UnityEngine), the event system's part: Reset forgets the current EventSystem.
namespace UnityEngine {
    public static partial class EngineLoop {
        static partial void ResetUI() { EventSystems.EventSystem.ResetAll(); }
    }
}
