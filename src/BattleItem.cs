/*
 * Scene item that counts as aimable unless a subclass overrides IsAimAble.
 */
using UnityEngine;

public class BattleItem : MonoBehaviour, IBattleItem {

    //瞄准和其他AI的关系
    public virtual bool IsAimAble() { return true; }

}
