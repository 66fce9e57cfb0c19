/// <summary>
/// What the user has paid so far, and the users a package is for. any matches every status.
/// </summary>
public enum PayingStatus
{
	any,
	nonPayer,
	regular,
	dolphin
}
