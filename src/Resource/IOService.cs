/*
 * Wraps file access under Unity's Application.persistentDataPath: every method takes a path
 * relative to it and joins the two with Path.Combine. Reads report failure through LoadBytesResult
 * instead of throwing, while save, delete and clear let exceptions propagate. ClearLocalAsset
 * deletes the whole downloaded-resource folder, and that includes the resource list kept under it.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 持久化目录（Application.persistentDataPath）下的文件读写，路径都是相对路径
/// </summary>
public class IOService
{
    #region method

    public string GetPersistentFilePath(string relativePath)
    {
        return Path.Combine(Application.persistentDataPath, relativePath);
    }

    public bool IsPersistentFileExist(string relativePath)
    {
        return File.Exists(GetPersistentFilePath(relativePath));
    }

    public LoadBytesResult LoadPersistentFileBuffer(string relativePath)
    {
        LoadBytesResult result = new LoadBytesResult();
        try
        {
            // Any exception, such as a missing file, leaves IsSuccess false and Bytes null, with
            // ErrorText set to the message.
            result.Bytes = File.ReadAllBytes(GetPersistentFilePath(relativePath));
            result.IsSuccess = true;
        }
        catch (Exception e)
        {
            result.ErrorText = e.Message;
        }
        return result;
    }

    public void SavePersistentFile(string relativePath, byte[] buffer)
    {
        string path = GetPersistentFilePath(relativePath);
        // Parent folders are created first, so saving to a new subfolder path works.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, buffer);
    }

    public void WriteAllTextToPersistentFile(string relativePath, string text)
    {
        // UTF8Encoding(false) writes no byte-order mark, so the file holds only the text's bytes.
        SavePersistentFile(relativePath, new UTF8Encoding(false).GetBytes(text));
    }

    public void RemovePersistentFile(string relativePath)
    {
        File.Delete(GetPersistentFilePath(relativePath));
    }

    /// <summary>
    /// 清空下载的资源（资源包与本地资源列表）
    /// </summary>
    public void ClearLocalAsset()
    {
        string path = GetPersistentFilePath(ResourseItemInfo.LocalAssetFolder);
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
        Logger.Log("ClearLocalAsset:" + path);
    }

    #endregion
}
