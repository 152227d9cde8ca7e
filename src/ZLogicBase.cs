/// <summary>
/// 逻辑相关的组建，在Awake的时候注册相应逻辑的回调事件
/// </summary>
public class ZLogicBase : ZComponentBase
{
    //注册界面上的某个东西点击事件
    protected virtual void registerEvents()
    {
    }

    // Use this for initialization
    protected virtual void Awake()
    {
        // Registration happens in Awake, so subclasses that override Awake must call the base
        // version to keep their events.
        this.registerEvents();
    }
}
