public enum EnumGameMode
{
	Levels,
	Survival,
	Action,
	Adventure,
	Arcade,
	ArcadeMode,
	Campaign,
	FreePlay,
	Main,
	MainMenu,
	Missions,
	Replication,
	Story,
	TitleScreen,
	Tutorial
}
