/*
 * Public parameterless delegate that returns an object.
 */
namespace Newtonsoft.JsonNew.Utilities
{
    public delegate object D1();
}
