/*
 * Runs on Unity's main loop each frame. It drains every queued connect callback and then every
 * queued server reply, so network results reach game code on the main thread.
 */
using System;
using UnityEngine;

/// <summary>
/// 与服务器的消息交互控制器：每帧在主循环上执行连接完成的回调，
/// 并处理收到的全部服务器消息（先 ReadData 再 Execut）
/// </summary>
public class NetMessageController : MonoBehaviour
{
    #region unity

    private void Update()
    {
        NetMessagePool netMessagePool = GameSystem.Instance.NetworkProxy.NetMessagePool;

        Action onConnected;
        while (netMessagePool.ConnectCallbackQueue.TryDequeue(out onConnected))
        {
            this.Try(onConnected);
        }

        NetMessageCommand command;
        while (netMessagePool.S2CMessageQueue.TryDequeue(out command))
        {
            // 一条消息出错只记录，不影响后面的消息
            try
            {
                // ReadData fills the fields that Execut relies on, so it must come first.
                command.ReadData();
                command.Execut();
            }
            catch (Exception ex)
            {
                Logger.LogError("处理服务器消息 [" + command.MessageID + "] " + command.GetType().Name + " 出错：" + ex.GetExceptionTraceText());
            }
        }
    }

    #endregion
}
