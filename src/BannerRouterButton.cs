/// <summary>
/// Rotates a promotional icon on a clock. Once the banner router is initialized, it waits
/// firstShowDelay, asks the router for a random icon, and queues a GUI call that loads the icon's
/// texture, scales it in, keeps it for rotationPeriod seconds, then scales it out and hides it.
/// Each finished pass, or a null icon, schedules the next attempt after delayPeriod.
/// </summary>
public class BannerRouterButton : BannerButton 
{
	[UnityEngine.SerializeField]
	protected TweenScale scaler;
    [UnityEngine.SerializeField]
    protected int rotationPeriod = 8;
    [UnityEngine.SerializeField]
    protected int firstShowDelay = 15;
    [UnityEngine.SerializeField]
    protected int delayPeriod = 30;
    
	private void Awake()
	{
		// Stays hidden until WaitAndReset has a loaded texture to show.
		gameObject.SetActive(false);
        if (Mimenia.SDK.BannerRouter.BannerRouter.IsInitialized)
            OnInitialized();
        else
            Mimenia.SDK.BannerRouter.BannerRouter.OnInitialized += OnInitialized;
	}

    private void OnDestroy()
    {
        Mimenia.SDK.BannerRouter.BannerRouter.OnInitialized -= OnInitialized;
        Mimenia.SDK.Tools.Clocks.Unsubscribe(this);
    }

    private void OnInitialized()
    {
        StartTimer(firstShowDelay);
    }

    private void StartTimer(int _time)
    {
        // Schedules ShowIcon at an absolute clock time: at time 100 with firstShowDelay 15, it
        // fires at 115.
        Mimenia.SDK.Tools.Clocks.Subscribe(this, Mimenia.SDK.Tools.Clocks.time + _time, ShowIcon);
    }

    private void ShowIcon()
    {
        StopAllCoroutines();
        // Passing the current checksum lets the router pick a different icon; it is empty on the
        // first pass.
        myFile = Mimenia.SDK.BannerRouter.BannerRouter.GetRandomIcon(myFile == null ? string.Empty : myFile.Checksum);

        if (myFile != null)
            Mimenia.SDK.GUI.GUIManager.Instance.CallInQueue(() => { Mimenia.SDK.Tools.Clocks.Coroutine(WaitAndReset()); }, false, false, false);
        else
            StartTimer(delayPeriod);
    }
    
	private System.Collections.IEnumerator WaitAndReset()
	{
		System.Threading.Tasks.Task<UnityEngine.Texture2D> loader;
		if(myFile != null)
		{
			loader = myFile.GetTextureAsync();
			while(!loader.IsCompleted) 
				yield return null;
			
			gameObject.SetActive(true);
			
			scaler.ResetToBeginning();
			scaler.PlayForward();
			
			Init(myFile);
			
            Mimenia.SDK.Statistics.SetEvent("ICON_SHOW", myFile.Checksum);

			yield return new UnityEngine.WaitForSeconds(rotationPeriod);

			scaler.PlayReverse();
			// Waits for the tween to disable itself once the reverse play ends.
			while(scaler.enabled)
				yield return null;
		}
		yield return null;
        StartTimer(delayPeriod);
        gameObject.SetActive(false);
	}
	
	
	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData _eventData)
	{
        Mimenia.SDK.BannerRouter.BannerRouter.ClickIcon(myFile);
	}
}
