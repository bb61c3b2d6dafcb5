// The host's part, which Unity plays in a game: build a small scene, step frames, press a button.
using System;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program {
    /// <summary>
    /// Creates a GameObject with a RectTransform, parents it when a parent is given, and sets its
    /// position and size.
    /// </summary>
    static RectTransform Node(string name, Transform parent, Vector2 pos, Vector2 size) {
        var rt = new GameObject(name).AddComponent<RectTransform>();
        if (parent != null) rt.SetParent(parent);
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return rt;
    }

    static void Main() {
        // Placing the canvas at (400, 300) with size 800x600 puts its centre at the middle of an
        // 800x600 screen.
        var canvas = Node("Canvas", null, new Vector2(400, 300), new Vector2(800, 600));
        canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<CustomInputModule>();
        UEDelegate.OnPlayUISound = name => { Console.WriteLine("sound: " + name); return 0; };

        // A timeline: show the panel, then slide the icon in and play a sound.
        var data = ScriptableObject.CreateInstance<UEControllerData>();
        var c0 = data.controllerData[0];
        c0.autoPlayType = AutoPlayTimingType.Start;
        var show = c0.controllerTabData[0].uiActionData[0];
        show.actionType = UIActionType.Display;
        show.gameObjectPath = "Panel";
        show.isShow = true;
        c0.AddControllerTabData("");
        c0.controllerTabData[1].delayTime = 0.5f;
        var move = c0.controllerTabData[1].uiActionData[0];
        move.actionType = UIActionType.Position;
        move.gameObjectPath = "Panel/Icon";
        move.posValue = new Vector3(100, 0, 0);
        move.byAnim = true;
        move.animTime = 1f;
        c0.controllerTabData[1].uiActionData.Add(new UIActionData { actionType = UIActionType.PlayAudio, audioId = "whoosh" });

        var page = Node("Page", canvas, Vector2.zero, new Vector2(800, 600));
        // Page starts inactive, so in Unity UEController's Awake waits until SetActive(true)
        // below, after ueControllerData has been assigned; otherwise Init would find no data.
        page.gameObject.SetActive(false);
        var panel = Node("Panel", page, Vector2.zero, new Vector2(400, 300));
        // Panel starts hidden, so the Display action on the first tab has a visible effect.
        panel.gameObject.SetActive(false);
        var icon = Node("Icon", panel, Vector2.zero, new Vector2(50, 50));
        var controller = page.gameObject.AddComponent<UEController>();
        controller.ueControllerData = data;
        page.gameObject.SetActive(true);
        controller.GetController("c0").AddComplete(() => Console.WriteLine("timeline complete at " + Time.time + " s"));

        // A button at the canvas centre + (-200, -200).
        var buttonRect = Node("Button", canvas, new Vector2(-200, -200), new Vector2(160, 60));
        // The Image is the Graphic that GraphicRaycaster hits; without it the button gets no
        // pointer events.
        buttonRect.gameObject.AddComponent<Image>();
        var button = buttonRect.gameObject.AddComponent<UEButton>();
        button.soundKey = "click";
        button.AddClickAction(() => Console.WriteLine("button clicked"));

        // 24 steps of 0.1 s cover 2.4 s, enough for the 0.5 s delay plus the 1 s move; a line is
        // printed every fourth frame, at frames 0, 4, …, 20.
        for (int frame = 0; frame < 24; frame++) {
            EngineLoop.Step(0.1f);
            if (frame % 4 == 0) Console.WriteLine($"t={Time.time:0.0} panel shown={panel.gameObject.activeSelf} icon at {icon.localPosition}");
        }

        // The button's centre is the canvas centre (400, 300) plus (-200, -200), which is (200,
        // 100).
        Input.mousePosition = new Vector3(200, 100, 0);
        // The press and release happen in separate frames, so the input module sees a pointer down
        // and then a pointer up.
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.1f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.1f);
    }
}
