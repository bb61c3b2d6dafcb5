/*
 * Names the text language variants, with separate Simplified and Traditional Chinese entries.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
    public enum languageType
    {        
        en,
        xml,
        zh_Hans,
        zh_Hant,
    }
}
