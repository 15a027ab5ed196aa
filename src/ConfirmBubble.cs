/*
 * Holds the two callbacks of a yes/no bubble. Set must store them first; Confirm and Cancel then
 * invoke them through Execute, and calling Set again replaces both.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ConfirmBubble : Bubble
{
	[SerializeField]
	private BubbleButton confirmButton;

	[SerializeField]
	private BubbleButton cancelButton;

	private Action onConfirm;

	private Action onCancel;

	public void Set(Action onConfirm, Action onCancel)
	{
		this.onConfirm = onConfirm;
		this.onCancel = onCancel;
	}

	public void Confirm()
	{
		onConfirm.Execute();
	}

	public void Cancel()
	{
		onCancel.Execute();
	}
}
