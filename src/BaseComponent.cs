/// <summary>
/// 组件的基类
/// </summary>
public class BaseComponent
{
    //当前组件的拥有者
    protected CarBase owner;
    /// <summary>
    /// 组件的类型标识
    /// </summary>
    protected COMPONENT_TYPE componentType;

    public BaseComponent()
    {
    }

    /// <summary>
    /// 获取组件的类型
    /// </summary>
    public COMPONENT_TYPE ComponentType
    {
        get
        {
            return componentType;
        }
    }

    /// <summary>
    /// 组件的初始化方法
    /// </summary>
    public virtual void InitComponent()
    {   
    }

    /// <summary>
    /// 获取或设置当前组件的拥有者
    /// </summary>
    public CarBase Owner
    {
        get
        {
            return owner;
        }
        set
        {
            owner = value;
        }
    }

    public virtual void Update()
    {
    }
}
