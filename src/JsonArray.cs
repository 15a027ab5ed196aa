/*
 * A list of objects that converts to and from JSON text through MiniJson; FromJson returns null
 * when the parsed value is not a JsonArray.
 */
using System.Collections.Generic;

using Mimenia.SDK;

public class JsonArray : List<object>
{
    public JsonArray() : base() { }

    public JsonArray(IEnumerable<object> collection) : base(collection) { }

    public JsonArray(int capacity) : base(capacity) { }

    public string ToJson()
    {
        return JsonArray.ToJson(this);
    }

    public static string ToJson(JsonArray _object)
    {
        return MiniJson.Serialize(_object);
    }

    public static JsonArray FromJson(string _jsonString)
    {
        return MiniJson.Deserialize(_jsonString) as JsonArray;
    }
}
