/*
 * Marker component for the skill equip slot drop target.
 */
using UnityEngine;

public class PropSkillEquipContaninerObj : DragDropObj {
}
