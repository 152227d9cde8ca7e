/*
 * Parameterless factory delegate that returns a value of type T.
 */
namespace Newtonsoft.JsonNew.Utilities
{
    internal delegate T Creator<T>();
}
