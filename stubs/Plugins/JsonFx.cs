// Stand-in for the JsonFx plug-in's reader: JsonReader.Deserialize<T> hands the text on to
// Newtonsoft.Json, which fills public fields and properties by name.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }
}
