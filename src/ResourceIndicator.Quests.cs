public partial class ResourceIndicator
{
	/// <summary>
	/// The final pulse over _duration seconds.
	/// </summary>
	public void FinalPulseAnimation(float _duration)
	{
		FinalPulse(_duration);
	}
}
