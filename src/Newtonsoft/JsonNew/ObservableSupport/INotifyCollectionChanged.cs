/*
 * Requires implementers to expose a CollectionChanged event of type
 * NotifyCollectionChangedEventHandler.
 */
namespace Newtonsoft.JsonNew.ObservableSupport
{
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
