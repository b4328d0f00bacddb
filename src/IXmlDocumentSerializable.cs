/*
 * Contract for writing to and reading from a whole XmlDocument.
 */
using System.Xml;

public interface IXmlDocumentSerializable
{
    void Serialize(XmlDocument xml);

    void Deserialize(XmlDocument xml);
}
