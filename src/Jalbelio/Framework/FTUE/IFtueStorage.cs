namespace Jalbelio.Framework.FTUE
{
	/// <summary>
	/// Progress through the tutorials, by tutorial name ("main", ...).
	/// </summary>
	public interface IFtueStorage
	{
		bool HasFinished(string ftueName);

		int GetStepFor(string ftueName);
	}
}
