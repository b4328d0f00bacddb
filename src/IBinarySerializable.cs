/*
 * Binary write and read contract; the version passed to Deserialize defaults to -1.
 */
using System.IO;

public interface IBinarySerializable
{
    void Serialize(BinaryWriter writer);

    void Deserialize(BinaryReader reader, int version = -1);
}
