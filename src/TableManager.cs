using System.Collections.Generic;

/// <summary>
/// The current car's tables, read by DataManager from the media's CarNodeTable.txt and
/// CarType.txt.
/// </summary>
public class TableManager
{
    private static TableManager m_Instance;

    public Dictionary<string, CarNodeTable> CarNodeTableDic = new Dictionary<string, CarNodeTable>();
    public Dictionary<string, CarType> CarTypeDic = new Dictionary<string, CarType>();

    public static TableManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new TableManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// url is the car's folder, ending with a slash. The CarType load raises "Table" when done.
    /// </summary>
    public void InitTable(string url)
    {
        CarNodeTableDic.Clear();
        CarTypeDic.Clear();
        DataManager.Instance().LoadFile(url, "CarNodeTable");
        DataManager.Instance().LoadFile(url, "CarType");
    }

    /// <summary>
    /// The row with that key, or null.
    /// </summary>
    public T FindData<T>(string key) where T : DatasBase
    {
        if (typeof(T) == typeof(CarNodeTable) && CarNodeTableDic.ContainsKey(key))
        {
            return CarNodeTableDic[key] as T;
        }
        if (typeof(T) == typeof(CarType) && CarTypeDic.ContainsKey(key))
        {
            return CarTypeDic[key] as T;
        }
        return null;
    }
}
