using System.Collections.Generic;

/// <summary>
/// Every car of the media's CarType table by ID, and the car on show.
/// </summary>
public class MyCarManager
{
    private static MyCarManager m_Instance;

    public Dictionary<string, CarBase> CarDic = new Dictionary<string, CarBase>();
    public CarBase CurrentCar;

    public static MyCarManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new MyCarManager();
        }
        return m_Instance;
    }

    public void Update()
    {
        if (CurrentCar != null)
        {
            CurrentCar.Update();
        }
    }
}
