/// <summary>
/// The element a BreakableWall's Power takes, Fire or Water.
/// </summary>
public enum Elements
{
	Fire,
	Water
}
