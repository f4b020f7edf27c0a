/// <summary>
/// Names one sound each; SoundManager plays clips[(int)type], so order matters.
/// </summary>
public enum SoundType
{
	DestroyWall,
	MissWall,
	FirePower,
	IcePower,
	TransferPowerAudio
}
