// Stand-in for LitJson (JSON library, not available here): the JsonMapper member the game uses, handing on
// to Newtonsoft.Json.
using Newtonsoft.Json;

namespace LitJson
{
    public class JsonMapper
    {
        public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
