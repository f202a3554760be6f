using UnityEngine;

/// <summary>
/// 队友指令（聊天按钮）
/// </summary>
public class PartnerCommandController : MonoBehaviour
{
}
