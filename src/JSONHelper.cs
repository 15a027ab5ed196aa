/*
 * Extension readers for JsonObject that fall back to a caller value, or to a fresh instance, when
 * the object is null or lacks the key.
 */
using JetBrains.Annotations;
using Mimenia.SDK;

public static class JSONHelper
{
    public static TResult Get<TResult>(
        this JsonObject _obj,
        string _key,
        TResult _default = default(TResult))
    {
        if (_obj == null || !_obj.ContainsKey(_key))
        {
            return _default;
        }
        return Extensions.Cast<TResult>(_obj[_key], _default);
    }

    /// <summary>
    /// Leaves _value untouched when the key is missing, so a caller can preload a default and read
    /// in place.
    /// </summary>
    public static void Get<TResult>(
        this JsonObject _obj,
        string _key,
        ref TResult _value)
    {
        if (_obj == null || !_obj.ContainsKey(_key))
        {
            return;
        }
        _value = Extensions.Cast<TResult>(_obj[_key], _value);
    }

    /// <summary>
    /// Returns new TResult() for a null object or a missing key; otherwise CastNew converts the
    /// stored value.
    /// </summary>
    [NotNull]
    public static TResult GetForced<TResult>(this JsonObject _obj, string _key)
        where TResult : new()
    {
        if (_obj == null || !_obj.ContainsKey(_key))
        {
            return new TResult();
        }
        return Extensions.CastNew<TResult>(_obj[_key]);
    }
}
