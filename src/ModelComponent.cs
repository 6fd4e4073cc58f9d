using UnityEngine;

/// <summary>
/// The car's model parts, found through the CarNodeTable rows under CarModel: the prefab, the
/// interior ball (moved under "Gyro Control"), the test road, the wind tunnel and the wheels.
/// </summary>
public class ModelComponent : BaseComponent
{
    public Transform CarPrefab;
    public Transform InCarBall;
    public Transform Road;
    public Transform WindTunnel;
    public Transform Wheel_Parent;
    private int windowIndex;

    public ModelComponent()
    {
        componentType = COMPONENT_TYPE.ModelComponent;
    }

    public override void InitComponent()
    {
        base.InitComponent();
        TableManager tableManager = TableManager.Instance();
        CarPrefab = owner.CarModel.root;
        InCarBall = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.InCarBall).NodePath);
        Road = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Road).NodePath);
        WindTunnel = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.WindSpeed).NodePath);
        Wheel_Parent = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Hub).NodePath);

        InCarBall.SetParent(GameObject.Find("Gyro Control").transform, false);
        Road.gameObject.SetActive(false);
        WindTunnel.gameObject.SetActive(false);
    }

    public void windTunnelTest(bool isOpen)
    {
        WindTunnel.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// Shows Wheels_index and hides the other wheel sets.
    /// </summary>
    public void ChangeWheel(int index)
    {
        Transform wheels = Wheel_Parent.parent;
        for (int i = 0; wheels.Find("Wheels_" + i) != null; i++)
        {
            wheels.Find("Wheels_" + i).gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// Shows the next window set Windows_i of the car shell, as ChangeWheel does for wheels.
    /// </summary>
    public void ChangeWindow()
    {
        Transform shell = owner.CarModel.Find(TableManager.Instance().FindData<CarNodeTable>(CarNodeName.CarShell).NodePath);
        if (shell.Find("Windows_0") == null)
        {
            return;
        }
        windowIndex = shell.Find("Windows_" + (windowIndex + 1)) != null ? windowIndex + 1 : 0;
        for (int i = 0; shell.Find("Windows_" + i) != null; i++)
        {
            shell.Find("Windows_" + i).gameObject.SetActive(i == windowIndex);
        }
    }
}
