/*
 * Declares ValidationEventArgs, an EventArgs subclass with no added members.
 */
using System;

namespace Newtonsoft.JsonNew.Schema
{
    public class ValidationEventArgs : EventArgs
    {
    }
}
