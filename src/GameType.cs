/// <summary>
/// Values of StaticManager.gameType.
/// </summary>
public static class GameType {
	public const int Stage = 1;
	public const int Challenge = 2;
}
