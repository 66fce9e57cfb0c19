/// <summary>
/// A pooled object that cleans itself up before it goes back to the pool.
/// </summary>
public interface IPoolRelease
{
	void ReleaseObject();
}
