/*
 * Level-up window that a level-up event opens through a queued call. It then fills the window with
 * the level's rewards, newly available and unlocked entities, recipes, capacity increases and the
 * level message. On close it posts the level-up when the share box is checked, clears the
 * new-items panel and applies reward effects. While enabled it sets the camera to the None
 * restriction.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

using Mimenia.SDK;
using Mimenia.SDK.SocialPlatforms;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;


/// <summary>
/// Interface For Level UP
/// </summary>
public class UILevelUpInterface : WindowBase {

	[SerializeField]
	Button
		takeButton;

	[SerializeField]
	Button
		fbButton;

	[SerializeField]
	CheckBoxButton
		checkBoxButton;

	[SerializeField]
	GUIList
		newItemPanel = null;

	[SerializeField]
	Text
		levelText = null,
		levelMessageText = null;
	
	[SerializeField]
	GUIList
		rewardItems = null;

	/// <summary>
	/// Static so that ShareWithFriend, run from OnClose, posts the level the window was last filled
	/// for.
	/// </summary>
	static int
		_currentLevel;

	/// <summary>
	/// Subscribes to the static level-up event here; OnDestroy unsubscribes.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		fbButton.onClick.AddListener (() => {
			// A login reruns AdjustFacebookButton as its callback, which swaps the login button
			// for the share box.
			if(! SocialManager.facebookLoggedIn)
				SocialManager.FacebookLogin (AdjustFacebookButton);
		});
		takeButton.onClick.AddListener (Close);

		PlayerExperience.LevelUpEvent += OpenLevelUpWindow;
	}

	void OnDestroy ()
	{
		PlayerExperience.LevelUpEvent -= OpenLevelUpWindow;
	}

	void OpenLevelUpWindow (int _lvl)
	{
		// Opening and filling run together as one call queued on the GUI manager.
		GUIManager.Instance.CallInQueue (() => {
			Open (false);
			Init (_lvl);
		});
	}

	void AdjustFacebookButton ()
	{
		var loggedIn = SocialManager.facebookLoggedIn;
		// The login button and the share box never show together. The login button appears only
		// when logged out, and the share box is shown and checked only when logged in; both need
		// Player.FBAvailible.
		fbButton.gameObject.SetActive (!loggedIn && Player.FBAvailible);

		checkBoxButton.transform.parent.gameObject.SetActive (loggedIn && Player.FBAvailible);
		checkBoxButton.Active = loggedIn && Player.FBAvailible;
	}

	void OnEnable()
	{
		GameCamera.Allow (this, GameCamera.Restrictions.None, null, gameObject);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		GameCamera.Disallow (this);
	}

	/// <summary>
	/// Init for specifed level
	/// </summary>
	void Init (int _level)
	{
		_currentLevel = _level;

		rewardItems.Clear ();
		var rewards = PlayerExperience.BasicReward (_currentLevel);
		var index = 0;
		foreach(var i in rewards)
		{
			// Zero-count rewards get no slot, and index grows only for kept ones, so the slots
			// stay packed.
			if (i.Count > 0)
			{
				var instance = rewardItems.GetItem<ItemPrefab>(index, true);
				instance.Init(i, false, true);
				index++;
			}
		}

		AdjustFacebookButton ();

		var report = EntityDatabase.GetNews (_currentLevel);
		var entities = report.NewEntities;
		var items = report.NewReceipes;
		var entityCaps = report.IncreasedCapacity;

		// One running index fills the panel in order: new entities, unlocked entities, recipes,
		// then capacity increases.
		var itemIndex = 0;
		foreach (var entity in entities)
		{
			var instance = newItemPanel.GetItem<ItemPrefab>(itemIndex, true);

			// IconGUI is used when set, with icon as the fallback when it is null.
			instance.Init (entity.IconGUI == null ? entity.icon : entity.IconGUI, entity, "New");
			instance.CountTextSize = 20;
			itemIndex++;
		}
		foreach (var entity in report.Unlocked) 
		{
			var instance = newItemPanel.GetItem<ItemPrefab>(itemIndex, true);

			instance.Init (entity.EntityData.IconGUI == null ? entity.EntityData.icon : entity.EntityData.IconGUI, entity.EntityData, "New");
			instance.CountTextSize = 20;
			itemIndex++;
		}

		foreach (var item in items)
		{
			// Currency and DEFAULT items are not listed as new.
			if (item.Category == ItemCategory.Currency || item.Category == ItemCategory.DEFAULT)
				continue;
			var instance = newItemPanel.GetItem<ItemPrefab>(itemIndex, true);
			instance.Init (item, "New", true);
			instance.CountTextSize = 20;
			itemIndex++;
		}
		foreach (var cap in entityCaps) 
		{
			var instance = newItemPanel.GetItem<ItemPrefab>(itemIndex, true);
			// Capacity rows show the increase in larger text, so a Count of 2 gives "+2".
			instance.Init (cap.Entity, "+" + cap.Count, true);
			instance.CountTextSize = 25;
			itemIndex++;
		}

		var levelString = _currentLevel.ToString ();
		levelText.text = levelString;
		levelMessageText.text = Language.Get ("new_level", levelString);
	}


	public void ShareWithFriend()
	{
		if(checkBoxButton.Active)
			SocialManager.FacebookPostLevelUp (_currentLevel);
	}

	public override void OnOpen ()
	{

	}

	public override void OnClose ()
	{
		ShareWithFriend ();

		newItemPanel.Clear ();

		PlayerExperience.ApplyRewardEffects ();
	}
}
