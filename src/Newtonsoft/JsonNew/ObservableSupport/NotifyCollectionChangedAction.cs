/*
 * Lists five collection change kinds, Add, Remove, Replace, Move and Reset, numbered 0 to 4.
 */
namespace Newtonsoft.JsonNew.ObservableSupport
{
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }
}
