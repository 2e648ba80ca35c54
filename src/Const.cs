/// <summary>
/// Resources path of the board backgrounds: prefix + background number + postfix.
/// </summary>
public static class Const {
	public const string BackGroundPathPrefix = "Image/Background/bg_";
	public const string BackGroundPathPostfix = "";
}
