/*
 * XmlWriter and XmlReader contract; the version passed to Deserialize defaults to -1.
 */
using System.Xml;

public interface IXmlSerializable
{
    void Serialize(XmlWriter writer);

    void Deserialize(XmlReader reader, int version = -1);
}
