// Stand-in for the Unity engine: Canvas, CanvasGroup, Camera, Screen and Animation, kept as plain
// values (nothing is drawn).
namespace UnityEngine
{
	public class Canvas : Behaviour { public int sortingOrder; public bool overrideSorting; }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		/// <summary>
		/// Both return the point unchanged, unlike Unity, which projects it through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 320f; } }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { return Play(); }
		public void Stop() { isPlaying = false; }
	}
}
