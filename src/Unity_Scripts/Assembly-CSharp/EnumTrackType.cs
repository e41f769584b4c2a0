/// <summary>
/// Four track kinds numbered 0 to 3, with MusicMain first and VoiceDuck last.
/// </summary>
public enum EnumTrackType
{
	MusicMain,
	MusicTemp,
	Ambient,
	VoiceDuck
}
