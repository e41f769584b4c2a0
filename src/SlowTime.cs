/// <summary>
/// Plain data holder with no methods: a stage number, a target time scale, several flags, and timer
/// values with matching maximums.
/// </summary>
public class SlowTime{
	public int stage;
	public float targetTimescale;
	public bool active;
	public bool canBeCancelled;
	public bool cantBeOverWritten;
	public bool brawlerPause;

	public float timerWait;
	public float timerStartDelay;
	public float timerRampUpTime;
	public float timerRampUpTimeMax;
	public float timerRampDownTime;
	public float timerRampDownTimeMax;
}
