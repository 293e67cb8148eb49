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

        /// <summary>
        /// JSON of any shape, read through dynamic members: an object's values by name, and an
        /// object's properties (Name, Value) or an array's items when enumerated.
        /// </summary>
        public static dynamic Deserialize(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }
    }
}
