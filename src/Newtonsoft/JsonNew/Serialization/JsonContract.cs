/*
 * Declares JsonContract, an abstract class with no members, so only subclasses can be created.
 */
namespace Newtonsoft.JsonNew.Serialization
{
    public abstract class JsonContract
    {
    }
}
