/*
 * Asks the player to rate the game until they have done so once: the vote stores a flag in
 * PlayerPrefs, opens the app link and closes, and ShowVoteInterface then never queues the window
 * again. Button handlers are added on each opening and removed on closing, so none repeat.
 */
using Mimenia.SDK.Config;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Просьба оценить игру: показывается, пока игрок не оценил её.
/// </summary>
public class UIVoteInterface : WindowBase
{
	private const string VotedKey = "voted";

	[SerializeField] private Button voteButton;
	[SerializeField] private Button closeButton;

	public void ShowVoteInterface()
	{
		if (PlayerPrefs.HasKey(VotedKey)) return;
		GUIManager.Instance.CallInQueue(() => Open(), false, false, false);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		voteButton.onClick.AddListener(Vote);
		closeButton.onClick.AddListener(Close);
	}

	public override void OnClose()
	{
		base.OnClose();
		voteButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
	}

	private void Vote()
	{
		PlayerPrefs.SetInt(VotedKey, 1);
		NativeTools.OpenURL(BundleManager.AppLink());
		Close();
	}
}
