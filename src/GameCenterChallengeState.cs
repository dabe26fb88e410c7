/// <summary>
/// Four challenge states; Invalid is zero, so it is the default value.
/// </summary>
public enum GameCenterChallengeState
{
	Invalid,
	Pending,
	Completed,
	Declined
}
