/*
 * Marker for an equip slot. EquipIndex is the slot sent when equipping.
 */
using UnityEngine;

public class PropEquipContainerObj : DragDropObj {
	public byte EquipIndex;
}
