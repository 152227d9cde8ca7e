/*
 * Callback signature for collection changes, taking the sender and a
 * NotifyCollectionChangedEventArgs.
 */
namespace Newtonsoft.JsonNew.ObservableSupport
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
