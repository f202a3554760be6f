using System.Collections.Generic;

/// <summary>
/// 资源列表文件 ResourseManager/Config/ResourseListInfo.json 的内容
/// </summary>
public class ResourseListInfo
{
    public ResourseListInfo()
    {
        DependenceResourceItemList = new List<ResourceItem>();
        ResourceItemList = new List<ResourceItem>();
    }

    /// <summary>
    /// 被依赖的资源
    /// </summary>
    public List<ResourceItem> DependenceResourceItemList { get; set; }

    /// <summary>
    /// 主资源
    /// </summary>
    public List<ResourceItem> ResourceItemList { get; set; }
}

/// <summary>
/// 资源列表中的一项
/// </summary>
public class ResourceItem
{
    public ResourceItem()
    {
        SubAsset = new List<string>();
    }

    public string ID { get; set; }
    public string ResourceName { get; set; }
    /// <summary>
    /// 资源包路径，"StreamingAssets/" 开头的随安装包发布
    /// </summary>
    public string Path { get; set; }
    public string MD5 { get; set; }
    public string LastWriteTime { get; set; }
    public long Length { get; set; }
    /// <summary>
    /// 依赖的资源包路径
    /// </summary>
    public List<string> SubAsset { get; set; }
}
