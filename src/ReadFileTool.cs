/*
 * Deserializes JSON text into an object of the requested type using JsonFx's JsonReader.
 */
using JsonFx.Json;

public class ReadFileTool
{
    public static T JsonToClass<T>(string json)
    {
        return JsonReader.Deserialize<T>(json);
    }
}
