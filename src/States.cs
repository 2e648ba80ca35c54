/// <summary>
/// States of a skill button (GameItem), in the order its state table defines them.
/// </summary>
public enum States {
	INIT,
	COOLING,
	READY,
	LOCK,
	NO_MONEY,
	LOCKON,
	USE,
	NO_MONEY_COOLING
}
