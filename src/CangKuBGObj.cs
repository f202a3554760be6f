/*
 * Marker component that tags the warehouse background as a drop target.
 */
using UnityEngine;

public class CangKuBGObj : DragDropObj{
}
