/// <summary>
/// Eleven playlists, Generic 0 through TropicalBeach 10.
/// </summary>
public enum EnumMusicPlaylist
{
	Generic,
	EpicBoss,
	FuturisticBoss,
	RapBossPC,
	RapBossConsole,
	EpicBonusLevel,
	BonusPixelLevel,
	BonusCloudLevel,
	GenericBoss,
	NightClub,
	TropicalBeach
}
