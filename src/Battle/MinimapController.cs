using UnityEngine;

/// <summary>
/// 小地图
/// </summary>
public class MinimapController : MonoBehaviour
{
}
