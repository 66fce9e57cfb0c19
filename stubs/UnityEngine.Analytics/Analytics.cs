// Stand-in for the Unity engine's Analytics namespace (UnityEngine.Analytics). The game imports the
// namespace and calls nothing in it; its own events go to the analytics table.
namespace UnityEngine.Analytics
{
	public static class Analytics
	{
	}
}
