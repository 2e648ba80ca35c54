/// <summary>
/// A cell's AI. CellAI calls GoAI on its own timer, handing over the cell it drives.
/// </summary>
public interface IAIBase {
	void GoAI(CellBase thisCell, CellAI ai);
}
