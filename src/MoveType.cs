/*
 * Chooses whether a move goes to an absolute target or by a relative offset.
 */
using DG.Tweening;
using UnityEngine;



namespace DRABELIA
{
    public enum MoveType
    {
        MoveTo,//目标位移
        MoveBy, //相对位移
    }


}
