using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Таймеры работ нескольких производств, по полосе на каждое, пока окно открыто.
/// </summary>
public class UIProgressInterface : WindowBase
{
	[SerializeField]
	private UITimeSlider[] bars = new UITimeSlider[0];

	private ComponentJobQueueData[] targets = new ComponentJobQueueData[0];

	/// <summary>
	/// Opens with the timers of the running jobs; a bar shows nothing for an idle target or beyond the bars.
	/// </summary>
	public void Init(ComponentJobQueueData[] _targets)
	{
		targets = _targets;
		Open();
		Refresh();
	}

	private void Refresh()
	{
		for (int i = 0; i < bars.Length; i++)
		{
			EntityJob job = i < targets.Length && targets[i] != null ? targets[i].GetCurrentJob() : null;
			bars[i].gameObject.SetActive(job != null);
			if (job != null)
				bars[i].Set(job.Timer, job.Length, false);
		}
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
