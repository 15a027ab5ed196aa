/*
 * Shows a production's current job timer; each tap moves that job's finish time earlier by
 * secondsPerTap seconds. Init must hand over the job queue before taps or ticks arrive, as Tap and
 * Refresh both read it; while open, every clock tick redraws the bar, hidden without a job.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Таймер текущей работы производства; каждый тап по кнопке приближает её конец на secondsPerTap.
/// </summary>
public class UITapTapPanel : WindowBase
{
	[SerializeField]
	private UITimeSlider timer;

	[SerializeField]
	private Button tapButton;

	[SerializeField]
	private int secondsPerTap = 1;

	private ComponentJobQueueData jobs;

	protected override void Awake()
	{
		base.Awake();
		tapButton.onClick.AddListener(Tap);
	}

	public void Init(ComponentJobQueueData _jobs)
	{
		jobs = _jobs;
		Refresh();
	}

	private void Tap()
	{
		EntityJob job = jobs.GetCurrentJob();
		// A job with no positive finish time is not shortened.
		if (job != null && job.FinishTime > 0)
			job.FinishTime -= secondsPerTap;
		Refresh();
	}

	private void Refresh()
	{
		EntityJob job = jobs.GetCurrentJob();
		timer.gameObject.SetActive(job != null);
		if (job != null)
			timer.Set(job.Timer, job.Length, false);
	}

	public override void OnOpen()
	{
		Clocks.OnTick += Refresh;
	}

	public override void OnClose()
	{
		Clocks.OnTick -= Refresh;
	}
}
