/*
 * MonoBehaviour with no members, so it adds no behaviour itself.
 */
using UnityEngine;

public class TankBuffItemController : MonoBehaviour {


}
