/*
 * Writes text files. SaveUserData creates the directory when it is missing, then writes dir/name,
 * unless the file exists and bCover is false, in which case it does nothing.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 文件读写
/// </summary>
public class FileManager : Singleton<FileManager>
{
    //写文件 bCover 为 true 时覆盖旧文件
    public void SaveUserData(string name, string text, string dir, bool bCover)
    {
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        string path = Path.Combine(dir, name);
        if (!bCover && File.Exists(path))
        {
            return;
        }
        File.WriteAllText(path, text);
        Debug.Log("SaveUserData " + path);
    }
}
