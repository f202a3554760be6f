/*
 * Base marker component. Drop handlers test its subtype to classify surfaces.
 */
using UnityEngine;

public class DragDropObj : MonoBehaviour {
}
