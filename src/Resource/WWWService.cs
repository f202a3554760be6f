using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 用 WWW 异步读取网络与本地资源，协程运行在 GameBaseController 上
/// </summary>
public class WWWService
{
    #region method

    public void LoadUTF8String(string url, Action<LoadStringResult> onComplete)
    {
        GameSystem.Instance.GameBaseController.StartCoroutine(loadUTF8String(url, onComplete));
    }

    private IEnumerator loadUTF8String(string url, Action<LoadStringResult> onComplete)
    {
        WWW www = new WWW(url);
        yield return www;

        LoadStringResult result = new LoadStringResult();
        result.IsSuccess = string.IsNullOrEmpty(www.error);
        result.ErrorText = www.error;
        if (result.IsSuccess)
        {
            result.Text = www.text;
        }
        onComplete(result);
    }

    public void LoadBytes(string url, Action<LoadBytesResult> onComplete, Action<float> onProgress)
    {
        GameSystem.Instance.GameBaseController.StartCoroutine(loadBytes(url, onComplete, onProgress));
    }

    private IEnumerator loadBytes(string url, Action<LoadBytesResult> onComplete, Action<float> onProgress)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            // Progress is reported once per frame while loading, then 1 once more after WWW is
            // done, even when the load failed.
            onProgress.Execute(www.progress);
            yield return null;
        }
        onProgress.Execute(1f);

        LoadBytesResult result = new LoadBytesResult();
        result.IsSuccess = string.IsNullOrEmpty(www.error);
        result.ErrorText = www.error;
        if (result.IsSuccess)
        {
            result.Bytes = www.bytes;
        }
        onComplete(result);
    }

    /// <summary>
    /// 读取资源包："StreamingAssets/" 开头的从安装包读取，其余从持久化目录读取
    /// </summary>
    public void LoadAssetBundle(ResourseItemInfo resItemInfo, Action<bool, string, AssetBundle> onComplete)
    {
        string path;
        // Paths with the prefix have it stripped and the rest joined under
        // Application.streamingAssetsPath; other items use ResourseRelativePath, not ResoursePath,
        // under the persistent directory.
        if (resItemInfo.ResoursePath.StartsWith(ResourseItemInfo.StreamingAssetsPrefix))
        {
            path = Path.Combine(Application.streamingAssetsPath, resItemInfo.ResoursePath.Substring(ResourseItemInfo.StreamingAssetsPrefix.Length));
        }
        else
        {
            path = GameSystem.Instance.ResourseManager.IOService.GetPersistentFilePath(resItemInfo.ResourseRelativePath);
        }
        GameSystem.Instance.GameBaseController.StartCoroutine(loadAssetBundle("file://" + path, onComplete));
    }

    private IEnumerator loadAssetBundle(string url, Action<bool, string, AssetBundle> onComplete)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // On success the error text is string.Empty; on failure the bundle is null.
            onComplete(true, string.Empty, www.assetBundle);
        }
        else
        {
            onComplete(false, www.error, null);
        }
    }

    #endregion
}
