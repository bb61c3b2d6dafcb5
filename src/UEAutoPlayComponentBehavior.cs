/*
 * Lists when auto-play can trigger, plus a static string-to-uint hook that stays null until
 * something assigns it.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace DRABELIA
{
    public enum AutoPlayTimingType
    {
        None,
        Awake,
        OnEnable,
        Start,
    }

    public static class UEDelegate
    {
        public static Func<string, uint> OnPlayUISound;
    }
}
