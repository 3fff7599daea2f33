/// <summary>
/// Player condition flags, and a result struct holding a success flag and a message.
/// </summary>
public enum PlayerStates
{
	DESTROYED,
	BOOSTING,
	INVULNERABLE
}

public struct ObjCResult 
{
	public 	bool 	success;
	public 	string 	message;
}
