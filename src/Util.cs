using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Util {

    // A JSON object into a dictionary of its values as strings.
    public static Dictionary<string, string> DeserializeJSONProfile(string json) {
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
    }

    // The list under "data" of a JSON answer, each item a Dictionary<string, object>.
    public static List<object> DeserializeData(string json) {
        return JObject.Parse(json)["data"].Select(item => (object)item.ToObject<Dictionary<string, object>>()).ToList();
    }
}
