/*
 * A lazily created singleton for small file tasks and for loading tab-separated data tables.
 * LoadFile runs LoadFileByWWW as a coroutine on LoadSource, filling TableManager's dictionaries
 * row by row, and for CarType also MyCarManager's car list. Only after the CarType table does it
 * build the car version map, from CarVersion.txt under persistentDataPath or with "*" for every
 * car type when that file is absent. It then fires the CheckSource event with "Table".
 */
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class DataManager
{
    static DataManager m_Instance;

    /// <summary>
    /// The private constructor leaves Instance() as the only way to get the object.
    /// </summary>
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
        FileInfo file = new FileInfo(path + "//" + name);
        if (!file.Exists)
        {
            // An absent file is created empty, and the writer is closed at once so no handle stays
            // open.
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
        // Each call appends the line "1"; callers cannot choose the content.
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
            string[] lines = www.text.Split('\n');
            List<string> rows = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                rows.Add(lines[i]);
            }
            // The first three lines are header rows. Reading stops at the first empty line (a lone
            // "\r" where lines end in "\r\n"), so rows after a blank line are ignored.
            for (int i = 3; i < rows.Count; i++)
            {
                if(rows[i].TrimEnd('\r').Equals(string.Empty))
                {
                    break;
                }
                else
                {
                    string[] fields = rows[i].Split('\t');
                    // Drops the last character of the final field, expecting the '\r' of a "\r\n"
                    // line end; for example "SUV\r" becomes "SUV".
                    fields[fields.Length - 1] = fields[fields.Length - 1].Substring(0, fields[fields.Length - 1].Length - 1);
                    if (name.Equals("CarNodeTable"))
                    {
                        // Rows are keyed by field 2, so a repeated key keeps the later row.
                        TableManager.Instance().CarNodeTableDic[fields[2]] = new CarNodeTable(fields);
                    }
                    else if(name.Equals("CarType"))
                    {
                        TableManager.Instance().CarTypeDic[fields[2]] = new CarType(fields);
                        MyCarManager.Instance().CarDic[fields[2]] = new CarBase(fields[2], fields[3]);
                    }
                }
            }
            if (name.Equals("CarType"))
            {
                isFinish = true;
            }
        }
        if(isFinish)
        {
            string dataPath = Application.persistentDataPath;
            // A fresh map each time, so versions from an earlier load do not carry over.
            LoadSource.Instance.loadSourceTool_ByAB.carVersion = new Dictionary<string, string>();
            if (File.Exists(dataPath + "/CarVersion.txt"))
            {
                WWW versionFile = new WWW("file:///" + dataPath + "/CarVersion.txt");
                yield return versionFile;
                // An error is only logged; the text is still split and read below.
                if (versionFile.error != null)
                {
                    Debug.LogError("CarVersion??");
                }
                string[] versionLines = versionFile.text.Split('\n');
                for (int i = 0; i < versionLines.Length; i++)
                {
                    string[] fields = versionLines[i].Split('\t');
                    // Only lines with exactly two tab-separated fields count; "A\t1.2" gives
                    // carVersion["A"] = "1.2".
                    if (fields.Length == 2)
                    {
                        LoadSource.Instance.loadSourceTool_ByAB.carVersion[fields[0]] = fields[1];
                    }
                }
            }
            else
            {
                foreach (var item in TableManager.Instance().CarTypeDic)
                {
                    LoadSource.Instance.loadSourceTool_ByAB.carVersion[item.Key] = "*";
                }
            }
            // Fired only after the CarType table, once the version map is ready.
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
