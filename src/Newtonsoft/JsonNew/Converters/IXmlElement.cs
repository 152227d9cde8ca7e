/*
 * Declares an XML element node that accepts attribute nodes and looks up the prefix for a
 * namespace URI.
 */
using Newtonsoft.JsonNew.Utilities;

namespace Newtonsoft.JsonNew.Converters
{
    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }
}
