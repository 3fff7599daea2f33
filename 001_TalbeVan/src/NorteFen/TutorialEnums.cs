namespace NorteFen
{
	public enum TutorialActionType
	{
		Movement,
		Shooting,
		Boost,
		Bomb,
		Explain
	}

	/// <summary>
	/// Unrelated to TalbeVan.TutorialUnitType despite sharing its name.
	/// </summary>
	public enum TutorialUnitType
	{
		Controls,
		Powerups
	}
}
