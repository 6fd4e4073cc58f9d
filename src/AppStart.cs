/*
 * Initialises the UI manager once at start and drives the car manager's update every frame.
 */
using UnityEngine;

public class AppStart : MonoBehaviour
{

    public static AppStart Instance;
    void Start()
    {
        Instance = this;
        UImanager.Instance().Init();
    }

    void Update()

    {
        MyCarManager.Instance().Update();
    }
}
