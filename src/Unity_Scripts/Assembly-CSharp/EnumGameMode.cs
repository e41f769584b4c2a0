/// <summary>
/// Only two distinct values: every alias equals Levels (0), and Survival is 1.
/// </summary>
public enum EnumGameMode
{
	Levels,
	Survival,
	Action = Levels,
	Adventure = Levels,
	Arcade = Levels,
	ArcadeMode = Levels,
	Campaign = Levels,
	FreePlay = Levels,
	Main = Levels,
	MainMenu = Levels,
	Missions = Levels,
	Replication = Levels,
	Story = Levels,
	TitleScreen = Levels,
	Tutorial = Levels
}
