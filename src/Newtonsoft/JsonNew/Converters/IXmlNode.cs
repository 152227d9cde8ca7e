/*
 * Declares IXmlNode, an internal interface with no members.
 */
namespace Newtonsoft.JsonNew.Converters
{
    internal interface IXmlNode
    {
    }
}
