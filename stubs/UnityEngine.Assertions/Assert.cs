// Stand-in for the Unity engine's assertions (UnityEngine.Assertions). The game imports the
// namespace and calls nothing in it.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
