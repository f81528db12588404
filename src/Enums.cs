/// <summary>
/// Shared enums for animation states, the two characters, move directions and purchase kinds.
/// </summary>
public enum PlayerStateToAnimation
{
	Idle,
	Idle2,
	Run,
	Die,
	Win
}

public enum PlayerType
{
	Nino,
	Nina
}

public enum MoveDir
{
	Up,
	Down,
	Left,
	Right
}

public enum IAPType
{
	Hint,
	Medal
}
