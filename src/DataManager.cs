using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton for reading, writing and deleting table text files.
/// </summary>
public class DataManager
{
    static DataManager m_Instance;

    DataManager() { }

    public static DataManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new DataManager();
        }

        return m_Instance;
    }
    /// <summary>
    /// 创建或打开读取的文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public FileInfo CreatOrOpenFile(string path, string name)
    {
        // Creates an empty file when none exists, so the returned FileInfo always points at an
        // existing file.
        FileInfo file = new FileInfo(path + "//" + name);
        if (!file.Exists)
        {
            file.CreateText().Close();
        }
        return file;
    }

    /// <summary>
    /// 在文件尾部添加数据
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    public void WriteFile(string path, string name)
    {
        FileInfo file = CreatOrOpenFile(path, name);
        StreamWriter sw = file.AppendText();
        // Each call appends one more line with the value 1.
        sw.WriteLine(1);
        sw.Close();
        sw.Dispose();
    }

    public void LoadFile(string path, string name)
    {
        LoadSource.Instance.StartCustomCoroutine(LoadFileByWWW(path,name));
    }

    IEnumerator LoadFileByWWW(string path,string name)
    {
        bool isFinish = false;
        WWW www = new WWW(path + name + ".txt");
        yield return www;
        if (www.text!=null)
        {
            string[] str = www.text.Split('\n');
            List<string> s = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                s.Add(str[i]);
            }
            // The first three lines are header rows. Reading stops at the first empty line (a lone
            // "\r" where lines end in "\r\n"), so rows after a blank line are ignored.
            for (int i = 3; i < s.Count; i++)
            {
                if(s[i].TrimEnd('\r').Equals(string.Empty))
                {
                    break;
                }
                else
                {
                    string[] s1 = s[i].Split('\t');
                    // Removes the last character of the row, which assumes rows end in "\r\n":
                    // splitting on '\n' leaves a trailing '\r'. For example,
                    // "7\tDoor\tBody\tpath\r" ends with the field "path".
                    s1[s1.Length - 1] = s1[s1.Length - 1].Substring(0, s1[s1.Length - 1].Length - 1);
                    if (name.Equals("CarNodeTable"))
                    {
                        // Rows are keyed by column 2, so a duplicate key replaces the earlier row.
                        TableManager.Instance().CarNodeTableDic[s1[2]] = new CarNodeTable(s1);
                    }
                    else if(name.Equals("CarType"))
                    {
                        TableManager.Instance().CarTypeDic[s1[2]] = new CarType(s1);
                        MyCarManager.Instance().CarDic[s1[2]] = new CarBase(s1[2], s1[3]);
                    }
                }
            }
            // Only the CarType table moves on to the version step and the "Table" check event; the
            // CarNodeTable load just fills its dictionary.
            if (name.Equals("CarType"))
            {
                isFinish = true;
            }
        }
        if(isFinish)
        {
            string url = Application.persistentDataPath;
            // Versions are rebuilt from scratch on every CarType load.
            LoadSource.Instance.loadSourceTool_ByAB.carVersion = new Dictionary<string, string>();
            if (File.Exists(url + "/CarVersion.txt"))
            {
                WWW bundle = new WWW("file:///" + url + "/CarVersion.txt");
                yield return bundle;
                if (bundle.error != null)
                {
                    Debug.LogError("CarVersion??");
                }
                string[] strs = bundle.text.Split('\n');
                for (int i = 0; i < strs.Length; i++)
                {
                    string[] temp = strs[i].Split('\t');
                    // Only lines with exactly two tab-separated fields (car id, version) are kept;
                    // other lines are ignored.
                    if (temp.Length == 2)
                    {
                        LoadSource.Instance.loadSourceTool_ByAB.carVersion[temp[0]] = temp[1];
                    }
                }
            }
            else
            {
                foreach (var item in TableManager.Instance().CarTypeDic)
                {
                    // Without a saved version file, every car type gets "*".
                    LoadSource.Instance.loadSourceTool_ByAB.carVersion[item.Key] = "*";
                }
            }
            // Raised only after carVersion is filled, so listeners can read it.
            EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Table"));
        }
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    public void DeleteFile(string path, string name)
    {
        File.Delete(path + "//" + name);
    }
}
