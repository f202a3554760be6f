using UnityEngine;

/// <summary>
/// 战斗中的道具栏
/// </summary>
public class UIDaojvController : MonoBehaviour
{
}
