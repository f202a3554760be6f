/*
 * Marker component that tags the warehouse grid as a drop target.
 */
using UnityEngine;

public class CangKuGridObj : DragDropObj{
}
