/*
 * Shows a dialog progress bar in one of two modes: fixed Current/Max values, or a countdown to a
 * TimerProgressbar's TargetTime that ClockTicked updates on each Clocks.OnTick. In timer mode a
 * speed-up button is shown when OnSpeedup is set; pressing it runs OnSpeedup and closes the
 * dialog. The tick handler is removed on disable or once the target is reached, and OnTimerReached
 * then runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;

public class UIDialogProgressbar : UIDialogPart {

	public Image Icon;

	[SerializeField]
	UIValueSlider slider;
	public Text FillText;

	[Header ( "Timer Parts" )]
	public Button SpeedUpButton;
	public Text SpeedUpPrice;

	UIDialog.TimerProgressbar currentTimer;

	public override void Init ( UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed ) {
		var info = (UIDialog.Progressbar)_data;

		if ( Icon != null ) {
			Icon.gameObject.SetActive ( info.Icon != null );
			Icon.sprite = info.Icon;
		}

		// Unsubscribing before any new subscription keeps a repeated Init from adding a second
		// tick handler.
		Clocks.OnTick -= ClockTicked;

		currentTimer = info as UIDialog.TimerProgressbar;

		if ( SpeedUpButton != null ) {
			SpeedUpButton.onClick.RemoveAllListeners ( );
			SpeedUpButton.gameObject.SetActive ( false );
		}

		if ( currentTimer != null ) {
			Clocks.OnTick += ClockTicked;

			if ( SpeedUpButton != null ) {
				SpeedUpButton.gameObject.SetActive ( currentTimer.OnSpeedup != null );
				SpeedUpButton.onClick.AddListener ( ( ) => {
					currentTimer.OnSpeedup ( );
					_owmer.Close ( );
				} );
			}

			// Running a tick at once fills the bar and text before the first clock tick arrives.
			ClockTicked ( );
		} else {
			slider.Set ( info.Current, info.Max, true );
			FillText.text = info.Current + "/" + info.Max;
		}
	}

	public override void OnDisable ( ) {
		base.OnDisable ( );
		Clocks.OnTick -= ClockTicked;
	}

	void ClockTicked ( ) {
		if ( currentTimer == null ) {
			Clocks.OnTick -= ClockTicked;
			return;
		}

		// The remaining time is clamped at zero. With TargetTime 100 and time 130, left is 0, so
		// the bar shows Max/Max.
		int left = Math.Max ( 0, (int)( currentTimer.TargetTime - Clocks.time ) );

		// The bar fills as time passes. With Max 60 and 20 seconds left, it shows 40 of 60.
		slider.Set ( currentTimer.Max - left, currentTimer.Max, false );
		FillText.text = Clocks.SecToTime ( left );
		if ( SpeedUpButton != null && SpeedUpButton.gameObject.activeSelf ) {
			SpeedUpPrice.text = GamePricing.SpeedUpPrice ( left ).ToString ( );
		}

		if ( Clocks.time >= currentTimer.TargetTime ) {
			// The callback is read and currentTimer cleared before it runs, so later ticks stop at
			// the null check.
			var onTimerReached = currentTimer.OnTimerReached;
			currentTimer = null;
			Clocks.OnTick -= ClockTicked;
			onTimerReached.Execute ( );
		}
	}
}
