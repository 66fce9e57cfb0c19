namespace Jalbelio.MHInput
{
	/// <summary>
	/// What a button did, as ButtonPressTimer tells it: pressed, released, tapped or held long.
	/// </summary>
	public enum ButtonState
	{
		OnPress,
		OnRelease,
		OnClick,
		OnLongClick
	}
}
