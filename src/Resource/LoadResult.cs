/// <summary>
/// 读取二进制数据的结果
/// </summary>
public class LoadBytesResult
{
    /// <summary>
    /// Set true only after the whole file was read; when false, Bytes is null and ErrorText carries
    /// the exception message.
    /// </summary>
    public bool IsSuccess { get; set; }
    public byte[] Bytes { get; set; }
    public string ErrorText { get; set; }
}

/// <summary>
/// 读取文本的结果
/// </summary>
public class LoadStringResult
{
    public bool IsSuccess { get; set; }
    public string Text { get; set; }
    public string ErrorText { get; set; }
}
