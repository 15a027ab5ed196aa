/*
 * Shows an icon bubble for the achievement level that AchievementManager reports, and replaces it
 * only when that level changes. The component subscribes to OnAchievementReady while enabled. On
 * enable it refreshes at once, but only if the active player is current and achievements are
 * unlocked.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;

public class AchievementBubble : MonoBehaviour
{
	[SerializeField] private IconBubble bubblePrefab;
	[SerializeField] private Transform bubbleNode;
	private BubbleGroup existing;

	[SerializeField] private Sprite[] levelSprites = new Sprite[3];

	private int currentShownLevel = -1;

	void OnEnable()
	{
		AchievementManager.Instance.OnAchievementReady += this.Refresh;

		if (Player.Active.IsCurrent() && AchievementManager.Instance.IsUnlocked)
			this.Refresh(AchievementManager.Instance.GetDoneAchievementLevel());
	}
	void OnDisable()
	{
		AchievementManager.Instance.OnAchievementReady -= this.Refresh;
	}

	void Refresh(int _level)
	{
		TweenScaleDisney.Stop(gameObject);

		// The scale tween is stopped before this check, so even a repeat of the shown level halts
		// the wobble.
		if (this.currentShownLevel == _level)
			return;

		this.currentShownLevel = _level;

		if (this.existing != null)
		{
			Bubbles.Hide(this.existing, 0f);
			this.existing = null;
		}

		// A level outside levelSprites leaves no bubble. For example, -1 or 3 with three sprites
		// only hides the old bubble.
		if (this.levelSprites.IsInRange(_level) == false)
			return;

		var bubble = Bubbles.BPrefab(bubblePrefab.gameObject).GetComponent<IconBubble>();

		bubble.Set(levelSprites[_level], null);

		this.existing = Bubbles.ShowCustom(this.bubbleNode != null ? this.bubbleNode : this.transform, bubble);
		this.PopUpBuilding();
	}

	public void PopUpBuilding()
	{
		TweenScaleDisney.Begin(
			gameObject,
			2f,
			Vector3.one,
			Vector3.one,
			new Vector3(1.05f, 0.95f, 1.05f),
			new Vector3(0.95f, 1.05f, 0.95f),
			Vector3.one
		);
	}
}
