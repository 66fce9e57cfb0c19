// The host's part, playing the Unity player: it instantiates a program's root prefab and runs frames
// on a simulated clock, driven by one command a line (tree, click, back, wait, pause, resume, quit,
// and the controller's select, hold, release, axis).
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
				case "hold": case "release":
					KeyCode key;
					if (!Enum.TryParse(arg, out key)) return "no key " + arg + "\n";
					if (words[0] == "hold") PlayerLoop.HoldKey(key); else PlayerLoop.ReleaseKey(key);
					break;
				case "axis":
					string[] axis = arg.Split(' ');
					float value;
					if (axis.Length != 2 || !float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return "usage: axis <name> <value>\n";
					PlayerLoop.SetAxis(axis[0], value);
					break;
				case "select":
					GameObject selected = Find(arg);
					if (selected == null) return "no active object " + arg + "\n";
					EventSystem.current.SetSelectedGameObject(selected);
					break;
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

		/// <summary>Active objects by path, with each Text's text, each Button's interactable state, each filled
		/// Image's fill and the selected object.</summary>
		public static string Tree()
		{
			StringBuilder sb = new StringBuilder();
			selected = null;
			foreach (GameObject root in PlayerLoop.Roots)
				if (root.GetComponent<EventSystem>() != null) selected = root.GetComponent<EventSystem>().currentSelectedGameObject;
			foreach (GameObject root in PlayerLoop.Roots) Print(root, "", sb);
			return sb.ToString();
		}

		static GameObject selected;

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
			Image image = go.GetComponent<Image>();
			if (image != null && image.type == Image.Type.Filled) sb.Append("  [fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
			if (selected == go) sb.Append("  [selected]");
			sb.Append('\n');
			foreach (Transform child in go.transform) Print(child.gameObject, path + "/", sb);
		}
	}
}
