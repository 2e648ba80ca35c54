/// <summary>
/// Tribe aliases: the native cells are the neutral ones that belong to nobody.
/// </summary>
public static class CELL_TRIBE {
	public const CellBase.Tribe NATIVE = CellBase.Tribe.NEUTRALITY;
}
