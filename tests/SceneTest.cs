using System;
using System.IO;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UE.Tests {
    /// <summary>
    /// Each test starts from an empty scene, with the log captured and no sound function set.
    /// </summary>
    public abstract class SceneTest : IDisposable {
        protected readonly StringWriter log = new StringWriter();
        private readonly TextWriter console = Console.Out;

        protected SceneTest() {
            EngineLoop.Reset();
            UEDelegate.OnPlayUISound = null;
            Console.SetOut(log);
        }

        public void Dispose() {
            Console.SetOut(console);
            EngineLoop.Reset();
        }

        protected static void Step(int frames = 1, float deltaTime = 0.125f) {
            for (int i = 0; i < frames; i++) EngineLoop.Step(deltaTime);
        }

        /// <summary>
        /// A root Canvas of 800 x 600, with its raycaster, whose lower left corner is at the screen's origin.
        /// </summary>
        protected static RectTransform Canvas(int sortingOrder = 0) {
            var rt = new GameObject("Canvas").AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(800, 600);
            rt.anchoredPosition = new Vector2(400, 300);
            rt.gameObject.AddComponent<Canvas>().sortingOrder = sortingOrder;
            rt.gameObject.AddComponent<GraphicRaycaster>();
            return rt;
        }

        protected static RectTransform UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100) {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            rt.SetParent(parent);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return rt;
        }

        protected static EventSystem Events<TModule>() where TModule : BaseInputModule {
            var go = new GameObject("EventSystem");
            var es = go.AddComponent<EventSystem>();
            go.AddComponent<TModule>();
            return es;
        }

        /// <summary>
        /// Sounds played through UEDelegate.OnPlayUISound, comma separated.
        /// </summary>
        protected string sounds = "";

        protected void CatchSounds() {
            UEDelegate.OnPlayUISound = name => { sounds += (sounds.Length > 0 ? "," : "") + name; return 0; };
        }

        /// <summary>
        /// Presses at a screen point, moves through the given points, releases: one frame each.
        /// </summary>
        protected static void Drag(Vector2 from, params Vector2[] through) {
            Input.mousePosition = from;
            Input.SetMouseButton(0, true);
            Step();
            foreach (var p in through) {
                Input.mousePosition = p;
                Step();
            }
            Input.SetMouseButton(0, false);
            Step();
        }

        protected static void Click(Vector2 at) { Drag(at); }
    }
}
