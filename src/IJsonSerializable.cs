/*
 * Contract for writing to and reading from a JsonNode.
 */
using Hive.Json;

public interface IJsonSerializable
{
    void Serialize( JsonNode node );

    void Deserialize( JsonNode node );

}
