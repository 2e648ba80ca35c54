/// <summary>
/// Told by PoolManagerCustom when its object is taken out of the pool or put back.
/// </summary>
public interface IPool {
	void OnPoolActive();
	void OnPoolDeactive();
}
