namespace TalbeVan
{
	public enum TutorialAnnouncerType
	{
		Pilot,
		Commander
	}

	public enum TutorialType
	{
		main,
		time,
		arcade,
		invasion,
		unlimited
	}

	/// <summary>
	/// Unrelated to NorteFen.TutorialUnitType despite sharing its name.
	/// </summary>
	public enum TutorialUnitType
	{
		Movement,
		Shooting,
		Enemy,
		Orb,
		Boost,
		Bomb,
		Explain
	}
}
