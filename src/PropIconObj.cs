/*
 * Marker for a prop icon. Drop logic inspects its parents for context.
 */
using UnityEngine;

public class PropIconObj : DragDropObj {
}
