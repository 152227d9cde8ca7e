/*
 * Callback signature for property-changing events, taking the sender and a
 * PropertyChangingEventArgs.
 */
namespace Newtonsoft.JsonNew.ObservableSupport
{
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
