/*
 * Callback signature for adding-new events, taking the sender and an AddingNewEventArgs.
 */
using Newtonsoft.JsonNew.Serialization;

namespace Newtonsoft.JsonNew.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
