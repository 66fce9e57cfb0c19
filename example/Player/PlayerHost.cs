// The host's part, playing the Unity player: it instantiates a program's root prefab and runs frames
// on a simulated clock, driven by one command a line (tree, click, back, wait, pause, resume, quit).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public class PlayerHost
	{
		public const float FrameTime = 1f / 30f;

		public bool Ended { get { return Application.quitRequested; } }

		/// <summary>Instantiates Programs/program/Root into a fresh scene and runs its first frame.</summary>
		public PlayerHost(string program)
		{
			PlayerLoop.Reset();
			GameObject prefab = Resources.Load<GameObject>("Programs/" + program + "/Root");
			if (prefab == null) throw new ArgumentException("No program " + program);
			UnityEngine.Object.Instantiate(prefab).name = prefab.name;
			PlayerLoop.Step(FrameTime);
		}

		public void Wait(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f && !Ended; t += FrameTime) PlayerLoop.Step(FrameTime);
		}

		/// <summary>Runs one command and returns what it prints (tree and errors; logs go to stdout as they come).</summary>
		public string Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "": return "";
				case "tree": return Tree();
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
				case "quit": Application.Quit(); return "";
				case "back": PlayerLoop.PressKey(KeyCode.Escape); break;
				case "pause": PlayerLoop.Broadcast("OnApplicationPause", true); break;
				case "resume": PlayerLoop.Broadcast("OnApplicationPause", false); break;
				case "click":
					GameObject go = Find(arg);
					if (go == null) return "no active object " + arg + "\n";
					if (!EventSystem.Click(go)) return "nothing to click on " + arg + "\n";
					break;
				default: return "unknown command " + words[0] + "\n";
			}
			PlayerLoop.Step(FrameTime);
			return "";
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject root in PlayerLoop.Roots)
			{
				if (root.name != parts[0] || !root.activeInHierarchy) continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>Active objects by path, with each Text's text and each Button's interactable state.</summary>
		public static string Tree()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in PlayerLoop.Roots) Print(root, "", sb);
			return sb.ToString();
		}

		static void Print(GameObject go, string parentPath, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			string path = parentPath + go.name;
			sb.Append(path);
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
			Button button = go.GetComponent<Button>();
			if (button != null) sb.Append(button.interactable ? "  [button]" : "  [button, not interactable]");
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null) sb.Append(toggle.isOn ? "  [toggle on]" : "  [toggle off]");
			sb.Append('\n');
			foreach (Transform child in go.transform) Print(child.gameObject, path + "/", sb);
		}
	}
}
