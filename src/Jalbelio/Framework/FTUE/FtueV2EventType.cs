namespace Jalbelio.Framework.FTUE
{
	/// <summary>
	/// The steps of the second tutorial: a card sent to a foundation, magic used, a king moved, an
	/// undo.
	/// </summary>
	public enum FtueV2EventType
	{
		Foundation,
		Magic,
		MoveKing,
		Undo
	}
}
