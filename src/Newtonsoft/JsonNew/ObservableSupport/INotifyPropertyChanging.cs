/*
 * Requires implementers to expose a PropertyChanging event of type PropertyChangingEventHandler.
 */
namespace Newtonsoft.JsonNew.ObservableSupport
{
    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
}
