/*
 * Shows the dialog text either as a bubble over a speaker or a UI node, or in the tutorial window,
 * and then completes at once or waits for the Next callback. Begin picks the path. With the
 * OverHead position and no windows open, it uses a bubble. With OverHead and windows open, and for
 * every other position, it uses the tutorial window. Begin grants camera freedom around the shown
 * box, and End revokes it.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
	[System.Serializable]
	public class TutorialStageDialog : TutorialAction
	{
		public const string Name = "Windows/Dialog";
		public const string Description = "Отображает диалоговое окно.";

		[Tooltip("Если задано, то кнопка Продолжить будет скрыта, туториал сразу перейдет к следующему шагу, и окно останется открытым")]
		public bool HideNextButton = false;

		[Tooltip("Не ждать пока пользователь нажмёт на кнопку - сразу переходить к следующему этапу. Кнопка остается только чтобы закрыть окно.")]
		public bool DoNotWait = false;

		[Tooltip("Закрывает окно на клик в любое место, а не только кнопку далее")]
		public bool CloseOnAnyClick = false;

		public StringLocale Text = new StringLocale(string.Empty);

		[Tooltip("Позиция окна диалога на экране")]
		public UITutorialInterface.TutorialPosition Position = UITutorialInterface.TutorialPosition.OverHead;

		[HideInInspector]
		public GameObject SpeakerObject;

		protected override string Autoname()
		{
			return _StringLocale.IsAssigned(this.Text) ? "Dialog: " + this.Text.Tag : base.Autoname();
		}

		public override int GetCost()
		{
			// Costs 1 only when the stage waits for a click. For example, HideNextButton or
			// DoNotWait set gives 0.
			return HideNextButton || DoNotWait ? 0 : 1;
		}

		protected override void Begin()
		{
			// Without targets the speaker is SpeakerObject's entity, if any; else the UI targets or the window show the text.
			EntityBase speaker = BubbleDialog.GetTarget(Owner.Targets.FirstOrDefault(), SpeakerObject);
			UITutorialInterface.TutorialPosition position = Position;

			if (position == UITutorialInterface.TutorialPosition.OverHead)
			{
				UITutorialInterface.Hide(true);
				if (Mimenia.SDK.GUI.GUIManager.Instance.AnyWindowsOpened(true, true, true))
				{
					// This run alone shows the window top-left; the serialized Position stays.
					position = UITutorialInterface.TutorialPosition.TopLeft;
				}
				else
				{
					if (speaker != null)
					{
						// OnNext is passed as the callback only when waiting. With DoNotWait the
						// callback is null and completion comes from the check below.
						var box = BubbleDialog.Show(speaker, Root, (string)Text, CloseOnAnyClick, !HideNextButton, DoNotWait ? null : (System.Action)OnNext);
						GameCamera.Allow(this, GameCamera.Restrictions.None, null, box.gameObject);

						// Completing here leaves the bubble open while the tutorial moves on.
						if (DoNotWait || HideNextButton)
							Complete();
					}
					else
					{
						// Falls back to a BubbleNode under the first UI target.
						BubbleNode node = UITargets.Count > 0 ? UITargets[0].GetComponentInChildren<BubbleNode>() : null;
						if (node != null)
						{
							var box = BubbleDialog.Show(node.transform, Root, (string)Text, CloseOnAnyClick, !HideNextButton, DoNotWait ? null : (System.Action)OnNext);
							GameCamera.Allow(this, GameCamera.Restrictions.None, null, box.gameObject);

							if (DoNotWait || HideNextButton)
								Complete();
						}
						else
						{
							// When there is no speaker and no node, the stage completes without
							// showing the text.
							Complete();
						}
					}

					return;
				}
			}

			// Clears this root's bubble so it does not stay alongside the window.
			BubbleDialog.Hide(Root);
			if (!HideNextButton)
			{
				// The anchor is the speaker entity, or SpeakerObject when no speaker was found.
				UITutorialInterface.Show((string)Text, DoNotWait ? null : (System.Action)OnNext, position, DoNotWait, (UnityEngine.Object)speaker ?? SpeakerObject, CloseOnAnyClick);
				if (DoNotWait)
					Complete();
				else
				{
					var win = Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UITutorialInterface>();
					// The camera is only allowed around the window while waiting for Next.
					GameCamera.Allow(this, GameCamera.Restrictions.None, null, win.gameObject);
				}
			}
			else
			{
				// No callback is passed, the stage completes at once, and the window stays open.
				UITutorialInterface.Show((string)Text, null, position, false, (UnityEngine.Object)speaker ?? SpeakerObject);
				Complete();
			}

		}

		void OnNext()
		{
			Complete();
		}

		protected override void End()
		{
			// Revokes the camera allowance granted in Begin.
			GameCamera.Disallow(this);
		}
	}
}
