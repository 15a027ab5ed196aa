using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Подарки друзей: с каждого друга раз в день (по Clocks) можно забрать Reward.
/// </summary>
public class FriendReward : MonoBehaviour
{
	private const int Day = 86400;

	public static FriendReward Instance { get; private set; }

	/// <summary>
	/// Raised after a gift is taken: the items, the friend's id and the object the items came from.
	/// </summary>
	public static event Action<Item[], string, GameObject> OnGiftTaken;

	public Item[] Reward = new Item[0];

	private readonly Dictionary<string, int> takenDay = new Dictionary<string, int>();

	private void Awake()
	{
		Instance = this;
		PlayerData.SerializationSubscribe<JsonObject>("frw", Serialize, Deserialize);
	}

	private void OnDestroy()
	{
		PlayerData.SerializationUnsubscribe("frw");
	}

	private JsonObject Serialize(Player _player)
	{
		JsonObject data = new JsonObject();
		foreach (KeyValuePair<string, int> pair in takenDay)
			data.Add(pair.Key, pair.Value);
		return data;
	}

	private void Deserialize(Player _player, JsonObject _data)
	{
		takenDay.Clear();
		if (_data == null)
			return;
		foreach (KeyValuePair<string, object> pair in _data)
			takenDay[pair.Key] = Convert.ToInt32(pair.Value);
	}

	public bool CanCollectReward(string _friendId)
	{
		int day;
		return !takenDay.TryGetValue(_friendId, out day) || day != Clocks.time / Day;
	}

	/// <summary>
	/// Gives the current player Reward from the friend _friendId, once a day; false when taken already.
	/// </summary>
	public bool TakeReward(string _friendId, GameObject _object)
	{
		if (!CanCollectReward(_friendId))
			return false;
		takenDay[_friendId] = Clocks.time / Day;
		Player.Current.Items.AddItems(Reward, _object, StatisticTag.Reward);
		OnGiftTaken.Execute(Reward, _friendId, _object);
		return true;
	}
}
