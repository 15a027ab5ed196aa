/*
 * A string-keyed dictionary of JSON values that serializes to and parses from JSON text through
 * MiniJson, with a defaulting two-argument indexer and a pretty-printed ToString.
 */
using System;
using System.Collections.Generic;

using Mimenia.SDK;

/// <summary>
/// Imitates JSONObject of Org.Json for Java server.
/// Based on MiniJson.
/// </summary>
public class JsonObject : Dictionary<string, object>
{
    public JsonObject() { }

    public JsonObject(IDictionary<string, object> _dictionary) : base(_dictionary) { }

    /// <summary>
    /// Reads through JSONHelper.Get, so a missing key yields _default rather than throwing
    /// KeyNotFoundException.
    /// </summary>
    public object this[string _key, object _default]
    {
        get { return this.Get<object>(_key, _default); }
    }

    public void Set(string _key, object _value)
    {
        this.Replace(_key, _value);
    }

    public string ToJson()
    {
        return JsonObject.ToJson(this);
    }

    public static string ToJson(JsonObject _object)
    {
        return MiniJson.Serialize(_object);
    }

    public static JsonObject FromJson(string _jsonString)
    {
        // Returns null when the parsed text is not a JSON object.
        return MiniJson.Deserialize(_jsonString) as JsonObject;
    }

    public override string ToString()
    {
        return JsonFormatter.prettyPrint(ToJson(this)) ?? string.Empty;
    }
}
