// The host's input: a script of steps, one a line, run between frames (README.md lists them).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class InputScript
{
	public static void Run(string[] lines)
	{
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "wait": if (!Wait(int.Parse(arg))) return; break;
				case "waitfor":
					while (GameObject.Find(arg) == null)
						if (!Program.Step()) return;
					break;
				case "press":
					Input.SetKey(Key(arg), true);
					bool stepped = Program.Step();
					Input.SetKey(Key(arg), false);
					if (!stepped) return;
					break;
				case "hold": Input.SetKey(Key(arg), true); break;
				case "release": Input.SetKey(Key(arg), false); break;
				case "mouse":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Input.SetMousePosition(new Vector3(Float(xy[0]), Float(xy[1]), 0f));
					break;
				case "axis":
					int last = arg.LastIndexOf(' ');
					Input.SetAxis(arg.Substring(0, last), Float(arg.Substring(last + 1)));
					break;
				case "click":
					GameObject go = GameObject.Find(arg) ?? Named(arg);
					if (go == null) Console.WriteLine("script: no active object named " + arg);
					EngineHost.Click(go);
					break;
				case "type":
					int cut = arg.IndexOf(' ');
					InputField field = GameObject.Find(arg.Substring(0, cut))?.GetComponent<InputField>();
					if (field == null) { Console.WriteLine("script: no active input field named " + arg.Substring(0, cut)); break; }
					// The old text selected, then a key a character: each key changes the text and fires its events.
					string typed = arg.Substring(cut + 1);
					for (int i = 0; i < typed.Length; i++) field.text = (i == 0 ? "" : field.text) + typed[i];
					break;
				case "set":
					// A slider's value or a dropdown's index, as dragging or picking sets it.
					int at = arg.LastIndexOf(' ');
					GameObject control = GameObject.Find(arg.Substring(0, at));
					float value = Float(arg.Substring(at + 1));
					if (control?.GetComponent<Slider>() is Slider slider && slider.IsInteractable()) slider.value = value;
					else if (control?.GetComponent<Dropdown>() is Dropdown dropdown && dropdown.IsInteractable()) dropdown.value = (int)value;
					else Console.WriteLine("script: no active slider or dropdown named " + arg.Substring(0, at));
					break;
				case "log": Console.WriteLine(arg); break;
				case "quit": EngineHost.quitRequested = true; return;
				default: throw new FormatException("script: unknown step '" + line + "'");
			}
		}
	}

	// False once the host stops (the game quit or the frame limit).
	static bool Wait(int n)
	{
		for (int i = 0; i < n; i++)
			if (!Program.Step()) return false;
		return true;
	}

	// An active object whose whole name is name, for names holding '/' (the file browser's rows are
	// named after their paths).
	static GameObject Named(string name) =>
		Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == name);

	static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
