namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal. Nothing in the start flow asks for it, so it opens only when
	/// opened with true as its args.
	/// </summary>
	public class NaggingScreenNode : Node
	{
		public override bool IsValid(object args)
		{
			return args is bool && (bool)args;
		}
	}
}
