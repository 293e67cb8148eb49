using Newtonsoft.Json;

namespace TORMENEX.Common.Json
{
    public static class JsonSerializator
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
