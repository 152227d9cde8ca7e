namespace ZUnityFramework.Runtime.Common
{
    /// <summary>
    /// An object that ZObjPool resets before keeping it for reuse.
    /// </summary>
    public interface IResetable
    {
        void Reset();
    }
}
