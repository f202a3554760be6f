/// <summary>
/// 一条请求命令，供调用方往消息体中写字段（如登录时由各渠道写入的平台参数）
/// </summary>
public interface IRequestCommond
{
    void Write(int i);

    void Write(string str);
}
