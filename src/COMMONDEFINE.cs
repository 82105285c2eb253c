/// <summary>
/// Shared sizes of the UI.
/// </summary>
public enum COMMONDEFINE
{
	REWARD_MAX_COUNT = 4,	// icons on one guild shop card
}
