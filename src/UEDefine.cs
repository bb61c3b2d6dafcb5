/*
 * Declares an empty internal class that holds no members or behaviour.
 */
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    internal class UEDefine
    {
    }
}
