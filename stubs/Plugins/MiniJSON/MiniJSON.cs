// Stand-in for the MiniJSON parser: JSON text to Dictionary<string, object>, List<object>, long,
// double, string, bool and null, and back, handed on to Newtonsoft.Json. One class serves both
// games: BubbleGo.MiniJSON.Json, and SixCornersProject.MiniJSON.Json, which derives from it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BubbleGo.MiniJSON
{
    public class Json
    {
        /// <summary>The value of the JSON text, or null when it is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            try { return Plain(JToken.ReadFrom(reader)); }
            catch (JsonReaderException) { return null; }
        }

        public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }

        static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return token.Select(Plain).ToList();
                case JTokenType.Integer: return token.Value<long>();
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.Null: return null;
                default: return token.ToString();
            }
        }
    }
}

namespace SixCornersProject.MiniJSON
{
    public class Json : BubbleGo.MiniJSON.Json { }
}
