/// <summary>
/// State of the sunlight (heart) item, kept in StaticManager.sunlightitem as an int: On is the
/// normal recharging sunlight, FreeInfinite is unlimited until itemEndTime, Infinite never ends.
/// </summary>
public enum SunlightItem {
	On = 1,
	FreeInfinite = 2,
	Infinite = 3
}
