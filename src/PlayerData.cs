using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Plugins;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Компонент используется SDK для того чтобы сохранять
/// пользовательские данные в формате JSON.
/// См. также Player\PlayerData.cs
/// </summary>
public class PlayerData : PlayerStored
{
	/// <summary>
	/// Deserializers receive the player and the stored value for their key, or null when the loaded
	/// data has no such key.
	/// </summary>
	public delegate void DeserializatorDelegate<in T>(Player _player, T _data);
	public delegate T GlobalSerializatorDelegate<out T>();
	public delegate T SerializatorDelegate<out T>(Player _player);

	/// <summary>
	/// Короткое имя сохраняемого компонента.
	/// Используется, например, для создания ключей.
	/// </summary>
	public const string NameShort = "cdt";
	/// <summary>
	/// Длинное имя сохраняемого компонента.
	/// Используется, например, для вывода отладочных сообщений в консоль.
	/// </summary>
	public const string NameFull = "Custom Data";
	/// <summary>
	/// Ключ для кастомных глобальных данных.
	/// </summary>
	private const string GlobalKey = "cdt_global";

	/// <summary>
	/// Расширяемый словарь, который в собирает в кучу
	/// кастомные данные пользователя при сохранении.
	/// См. также функции SerializationSubscribe / SerializationUnsubscribe.
	/// </summary>
	private static readonly Dictionary<string, Serializator> CustomSerializers =
		new Dictionary<string, Serializator>();

	/// <summary>
	/// Расширяемый словарь, который в собирает в кучу
	/// кастомные глобальные данные пользователя при сохранении.
	/// См. также функции GlobalSerializationSubscribe / GlobalSerializationUnsubscribe.
	/// </summary>
	private static readonly Dictionary<string, GlobalSerializatorDelegate<object>> CustomGlobalSerializers =
		new Dictionary<string, GlobalSerializatorDelegate<object>>();
		
	/// <summary>
	/// Текущие сохраняемые данные пользователя.
	/// </summary>
	private JsonObject currentData = new JsonObject();

	/// <summary>
	/// Текущие сохраняемые глобальные данные.
	/// </summary>
	private static JsonObject _currentGlobalData;
	/// <summary>
	/// Lazily loaded from PlayerPrefs on first access; if parsing throws, the finally block still
	/// leaves an empty object in place before the exception propagates.
	/// </summary>
	private static JsonObject currentGlobalData
	{
		get
		{
			if (_currentGlobalData == null)
			{
				try
				{
					if (PlayerPrefs.HasKey(GlobalKey))
					{
						_currentGlobalData = JsonObject.FromJson(PlayerPrefs.GetString(GlobalKey, string.Empty));
					}
					else
					{
						_currentGlobalData = new JsonObject();
					}
				}
				finally
				{
					// Guards against FromJson returning null or throwing, so later reads never see
					// a null global object.
					if (_currentGlobalData == null)
						_currentGlobalData = new JsonObject();
				}
			}

			return _currentGlobalData;
		}
	}

	/// <summary>
	/// Container class for serialization into the new SDK
	/// </summary>
	private class Serializator
	{
		/// <summary>
		/// When true, Deserialize is called during BeforeDeserialize instead of the regular
		/// Deserialize pass, never in both.
		/// </summary>
		public bool CallBeforeDeserialize;
		public SerializatorDelegate<object> Serialize;
		public DeserializatorDelegate<object> Deserialize;

		public Serializator(SerializatorDelegate<object> _serialize, DeserializatorDelegate<object> _deserialize, bool _callBeforeDeserialize = false)
		{
			Serialize = _serialize;
			Deserialize = _deserialize;
			CallBeforeDeserialize = _callBeforeDeserialize;
		}
	}

	/// <summary>
	/// Подписаться на механизм сохранения данных.
	/// </summary>
	/// <typeparam name="T">Ожидаемый тип данных при десериализации</typeparam>
	/// <param name="_key">Ключ, по которому данные будут сохранены.</param>
	/// <param name="_onSerialize">Делегат, возвращающий данные для сохранения, может быть null.</param>
	/// <param name="_onDeserialize">Делегат, получающий данные при загрузке, может быть null.</param>
	/// <param name="_callBeforeDeserialize">Вызывать ли делегат перед десериализацией компонентов</param>
	/// <returns>false, если ключ уже зарегистрирован</returns>
	public static bool SerializationSubscribe<T>(string _key, SerializatorDelegate<T> _onSerialize,
		DeserializatorDelegate<T> _onDeserialize, bool _callBeforeDeserialize = false)
	{
		// A duplicate key is rejected and the first subscriber keeps its delegates.
		if (CustomSerializers.ContainsKey(_key))
		{
			return false;
		}

		// Typed delegates are wrapped into object delegates so all subscribers fit one dictionary;
		// the stored value is cast back to T on load.
		SerializatorDelegate<object> serializator = _onSerialize != null
			? new SerializatorDelegate<object>(_player => _onSerialize(_player))
			: null;

		DeserializatorDelegate<object> deserializator = _onDeserialize != null
			? new DeserializatorDelegate<object>((_player, _data) => _onDeserialize(_player, _data.Cast<T>()))
			: null;

		CustomSerializers.Add(_key, new Serializator(serializator, deserializator, _callBeforeDeserialize));

		// Если игрок уже есть, то вызываем делегат десериализации, так обычно будет,
		// когда одна из сущностей, решив что отстутсвует нужный ей компонент, создает
		// его в runtime.
		if (Player.Current != null && Player.Current.Loaded)
		{
			// Subscribing after the player has loaded would otherwise miss the load pass, so the
			// current value is delivered immediately.
			_onDeserialize?.Invoke(Player.Current, Get<T>(_key));
		}

		return true;
	}

	/// <summary>
	/// Отписаться от механизма сохранения данных.
	/// </summary>
	public static void SerializationUnsubscribe(string _key)
	{
		CustomSerializers.Remove(_key);
	}

	/// <summary>
	/// Получить этот компонент из игрока, чтобы не дублировать код.
	/// </summary>
	protected static PlayerData Get([CanBeNull]Player _player = null)
	{
		if (_player == null)
			_player = Player.Current;

		// Throws if no player is given and Player.Current is null.
		return _player.GetComponent<PlayerData>();
	}

	/// <summary>
	/// Очистить пользовательские данные.
	/// </summary>
	public static void ClearData(string _key = null, [CanBeNull]Player _player = null)
	{
		PlayerData component = Get(_player);
		if (component != null)
		{
			if (_key != null)
			{
				component.currentData.Remove(_key);
			}
			else
			{
				component.currentData.Clear();
			}
		}
	}

	/// <summary>
	/// Получить сохранненый объект, при желании запуская перед этим
	/// сериализатор для пересчета объекта на основании текущих данных.
	/// </summary>
	/// <typeparam name="T">Ожидаемый тип возвращаемого значения</typeparam>
	/// <param name="_key">Ключ, по которому объект будет получен/посчитан.</param>
	/// <param name="_refresh">Пересчитать данные или получить то, что уже было сохранено?</param>
	/// <param name="_player">Мы работаем с игроком или с этим текущим?</param>
	[CanBeNull]
	public static T Get<T>(string _key, bool _refresh = false, [CanBeNull]Player _player = null)
	{
		if (_player == null)
			_player = Player.Current;

		PlayerData component = Get(_player);
		if (component != null)
		{
			if (!_refresh)
			{
				return JSONHelper.Get(component.currentData, _key, default(T));
			}

			// With refresh requested, a registered serializer recomputes the value from live
			// state; without one, the stored value is returned.
			Serializator serializator = CustomSerializers.ContainsKey(_key) ? CustomSerializers[_key] : null;
			return (serializator != null)
				? serializator.Serialize(_player).Cast<T>()
				: JSONHelper.Get(component.currentData, _key, default(T));
		}

		return default(T);
	}

	/// <summary>
	/// Записать данные по определенному ключу.
	/// </summary>
	public static void Set(string _key, object _object, [CanBeNull]Player _player = null)
	{
		PlayerData component = Get(_player);
		if (component == null)
		{
			return;
		}

		component.currentData[_key] = _object;
	}

	/// <summary>
	/// Подготовка данных для сериализации, должен вернуть объект JsonObject.
	/// Внутри проходит по словарю подписчиков CustomSerializers и вызывает
	/// make метод каждого из них.
	/// Выделено в отдельный метод, для того чтобы при умных сериализаторах его можно было перегрузить.
	/// </summary>
	/// <returns>Данные в формате JsonObject</returns>
	public override JsonObject Serialize()
	{
		foreach (KeyValuePair<string, Serializator> pair in CustomSerializers)
		{
			if (pair.Value.Serialize != null)
			{
				// Live serializer output overwrites stored values; keys with no serializer keep
				// whatever Set or loading put there.
				currentData.Replace(pair.Key, pair.Value.Serialize(Player));
			}
		}

		try
		{
			// Only the current player's save writes device-wide data, so saving another player
			// never touches PlayerPrefs.
			if (Player.IsCurrent())
				SerializeGlobal();
		}
		catch (Exception)
		{
			Debug.LogError("Failed to encode to JSON. Custom structures and classes can't be serialized - use JsonObjects and JsonArrays instead.");
			// Returning null signals a failed save to the caller instead of writing partial data.
			return null;
		}

		return currentData;
	}

	/// <summary>
	/// Вызывается при загрузке данных от сервера, хотя мог бы называться Fillback.
	/// Внутри идет по словарю подписчиков CustomSerializers и вызывает
	/// parse метод каждого из них.
	/// </summary>
	public override void BeforeDeserialize(JsonObject _data)
	{
		DeserializePass(_data, true);
	}

	/// <summary>
	/// Вызывается при загрузке данных от сервера, хотя мог бы называться Fillback.
	/// Внутри идет по словарю подписчиков CustomSerializers и вызывает
	/// parse метод каждого из них.
	/// </summary>
	public override void Deserialize(JsonObject _data)
	{
		DeserializePass(_data, false);
	}

	/// <summary>
	/// Выполнить проход по списку десериализаторов, с учетом параметра callBeforeDeserialize.
	/// </summary>
	/// <param name="_data">Данные подпиямщиков</param>
	private void DeserializePass(JsonObject _data, bool _isBeforeDeserialize)
	{
		// Errors are collected so one failing subscriber does not stop the rest from receiving
		// their data.
		string erroMessate = string.Empty;
		// Непосредственное наполнение структур начальными данными
		currentData = _data;

		// Отдаем обратно данные каждому зарегистрированному подписчику
		foreach (KeyValuePair<string, Serializator> pair in CustomSerializers)
		{
			// Если callBeforeDeserialize не совпадает, то этот вызов ушел не по адресу
			if (pair.Value.CallBeforeDeserialize != _isBeforeDeserialize)
				continue;

			try
			{
				if (pair.Value.Deserialize != null)
				{
					// A missing key is passed as null, so deserializers must handle null.
					pair.Value.Deserialize(Player, _data != null && _data.ContainsKey(pair.Key) ? _data[pair.Key] : null);
				}
			}
			catch (Exception ex)
			{
				erroMessate += "Error deserializing " + pair.Key + ": " + ex.Message + "\n" + ex.StackTrace + "\n";
			}
		}

		// A null payload still leaves an empty object, keeping later Get and Set calls working.
		if (currentData == null)
		{
			currentData = new JsonObject();
		}

		if (erroMessate != string.Empty)
		{
			// Thrown only after every subscriber has been called, with all messages joined.
			throw new Exception(erroMessate);
		}
	}

	/// <summary>
	/// Returns the current stored value for the key, reading it through currentGlobalData, which
	/// loads PlayerPrefs on first access.
	/// </summary>
	public static T GlobalSerializationSubscribe<T>(string _key, GlobalSerializatorDelegate<T> _onSerialize)
	{
		// A key already registered keeps its first serializer.
		if (CustomGlobalSerializers.ContainsKey(_key))
		{
			return GetGlobal<T>(_key);
		}

		GlobalSerializatorDelegate<object> serializator = _onSerialize != null
			? new GlobalSerializatorDelegate<object>(() => _onSerialize())
			: null;

		CustomGlobalSerializers.AddOnce(_key, serializator);
		return GetGlobal<T>(_key);
	}

	public static void GlobalSerializationUnsubscribe(string _key)
	{
		CustomGlobalSerializers.Remove(_key);
	}

	public static void ClearGlobalData(string _key = null)
	{
		// Clearing it all needs no load from PlayerPrefs: the next read gets the empty data, the next save writes it.
		if (_currentGlobalData == null && _key == null)
			_currentGlobalData = new JsonObject();

		if (_key != null)
		{
			currentGlobalData.Remove(_key);
		}
		else
		{
			currentGlobalData.Clear();
		}
	}

	[CanBeNull]
	public static T GetGlobal<T>(string _key, bool _refresh = false)
	{
		if (!_refresh)
		{
			return JSONHelper.Get(currentGlobalData, _key, default(T));
		}

		GlobalSerializatorDelegate<object> serializator = CustomGlobalSerializers.ContainsKey(_key) ? CustomGlobalSerializers[_key] : null;

		return (serializator != null)
			? serializator().Cast<T>()
			: JSONHelper.Get(currentGlobalData, _key, default(T));
	}

	public static void SetGlobal(string _key, object _object)
	{
		currentGlobalData[_key] = _object;
	}

	private static void SerializeGlobal()
	{
		// Global data that was never accessed is not written, so untouched PlayerPrefs stay as
		// they are.
		if (_currentGlobalData == null)
			return;

		foreach (KeyValuePair<string, GlobalSerializatorDelegate<object>> pair in CustomGlobalSerializers)
		{
			if (pair.Value != null)
			{
				currentGlobalData.Replace(pair.Key, pair.Value());
			}
		}

		// Device-wide data goes to PlayerPrefs under one key, separate from the per-player save.
		PlayerPrefs.SetString(GlobalKey, currentGlobalData.ToJson());
	}
}
