using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Окно из частей: каждая порция данных показывается частью своего рода (надпись, кнопка, список
/// предметов, полоса прогресса) в заданном порядке.
/// </summary>
public class UIDialog : WindowBase
{
	public abstract class Data
	{
	}

	public class Label : Data
	{
		public string Text;

		public Label(string _text)
		{
			Text = _text;
		}
	}

	public class Button : UIDialogButton.Data
	{
		public Button(string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
			: base(_text, _onPressed, _callOnClose, _itemDisplay)
		{
		}
	}

	public class ItemList : Data
	{
		public string Message;
		public IList<Item> Items;

		public ItemList(string _message, IList<Item> _items)
		{
			Message = _message;
			Items = _items;
		}
	}

	/// <summary>
	/// Items that the player can buy up when short of them.
	/// </summary>
	public class ItemListBuy : ItemList
	{
		public ItemListBuy(string _message, IList<Item> _items) : base(_message, _items)
		{
		}
	}

	/// <summary>
	/// A text field: Placeholder shows while it is empty, OnChanged hears its text on each edit.
	/// </summary>
	public class Input : Data
	{
		public string Placeholder;
		public Action<string> OnChanged;

		public Input(string _placeholder, Action<string> _onChanged = null)
		{
			Placeholder = _placeholder;
			OnChanged = _onChanged;
		}
	}

	public class Progressbar : Data
	{
		public Sprite Icon;
		public int Current;
		public int Max;

		public Progressbar(Sprite _icon, int _current, int _max)
		{
			Icon = _icon;
			Current = _current;
			Max = _max;
		}
	}

	/// <summary>
	/// Progress of a timer that ends at TargetTime (Clocks.time) and lasts Max seconds.
	/// </summary>
	public class TimerProgressbar : Progressbar
	{
		public int TargetTime;
		public Action OnSpeedup;
		public Action OnTimerReached;

		public TimerProgressbar(Sprite _icon, int _targetTime, int _max, Action _onTimerReached = null, Action _onSpeedup = null)
			: base(_icon, 0, _max)
		{
			TargetTime = _targetTime;
			OnTimerReached = _onTimerReached;
			OnSpeedup = _onSpeedup;
		}
	}

	[SerializeField]
	private Transform content;

	/// <summary>
	/// Templates of the parts for labels, buttons, item lists, progress bars and input fields.
	/// </summary>
	[SerializeField]
	private UIDialogPart labelPart, buttonPart, itemsPart, progressPart, inputPart;

	private readonly List<UIDialogPart> parts = new List<UIDialogPart>();
	private Action onClosed;

	/// <summary>
	/// Shows the dialog with one part for each piece of data; an open dialog is closed first.
	/// </summary>
	public static UIDialog Show(params Data[] _data)
	{
		var dialog = GetElement<UIDialog>();
		dialog.Close();
		dialog.Open();
		foreach (var data in _data)
		{
			var part = Instantiate(dialog.GetTemplate(data), dialog.content);
			part.gameObject.SetActive(true);
			part.Init(dialog, data, ref dialog.onClosed);
			dialog.parts.Add(part);
		}
		return dialog;
	}

	private UIDialogPart GetTemplate(Data _data)
	{
		if (_data is Label)
			return labelPart;
		if (_data is ItemList)
			return itemsPart;
		if (_data is Progressbar)
			return progressPart;
		if (_data is Input)
			return inputPart;
		return buttonPart;
	}

	/// <summary>
	/// A listener that closes the dialog, then runs _action.
	/// </summary>
	public UnityAction ExecuteAndClose(Action _action)
	{
		return () =>
		{
			Close();
			_action.Execute();
		};
	}

	/// <summary>
	/// The parts go, then the parts' close callbacks run.
	/// </summary>
	public override void OnClose()
	{
		foreach (var part in parts)
		{
			Destroy(part.gameObject);
		}
		parts.Clear();

		var closed = onClosed;
		onClosed = null;
		closed.Execute();
	}
}
