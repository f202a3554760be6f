/// <summary>
/// 对话框显示的按钮
/// </summary>
public enum DialogButtons
{
    OK,
    OKCancel,
    Yes,
    YesNo
}

/// <summary>
/// 对话框上按下的按钮
/// </summary>
public enum DialogResult
{
    OK,
    Cancel,
    Yes,
    No
}
