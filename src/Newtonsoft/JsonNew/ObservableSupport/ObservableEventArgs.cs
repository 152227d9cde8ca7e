/*
 * Declares three EventArgs subclasses that add no data to the EventArgs base.
 */
using System;

namespace Newtonsoft.JsonNew.ObservableSupport
{
    public class AddingNewEventArgs : EventArgs
    {
    }

    public class NotifyCollectionChangedEventArgs : EventArgs
    {
    }

    public class PropertyChangingEventArgs : EventArgs
    {
    }
}
