/*
 * Marker for the shop grid. Only drags that start from it lead to purchases.
 */
using UnityEngine;

public class JunXuGuanObj : DragDropObj {
}
