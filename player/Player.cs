// The player's typed commands: clicks, typing, drags, keys and swipes as NGUI's camera and Unity's input would give them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Every press, drag and swipe starts from this pointer position and returns to it. Nothing in
	/// this class changes it.
	/// </summary>
	static Vector3 sMouse = new Vector3(512, 384, 0);

	public static string Execute(string commandLine)
	{
		// Output is sent both to the previous Console.Out and to a buffer. Errors are printed as
		// "command failed" instead of thrown, and finally restores the old writer even on failure,
		// so the returned text covers everything the command printed.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(new Tee(console, printed));
		try
		{
			Run(commandLine.Trim());
		}
		catch (Exception e)
		{
			Console.WriteLine("command failed: " + e.Message);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// Everything after the command word. For "click Menu/MenuMain/Login", rest is
		// "Menu/MenuMain/Login".
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "click":
				Click(Target(rest));
				break;
			case "type":
				// The path is the first word and the text is everything after it. So "type A/B
				// hello world" types "hello world" into A/B, and a path cannot contain spaces.
				Type(Target(words[1]), rest.Substring(words[1].Length).TrimStart());
				break;
			case "drag":
				// The last two words are dx and dy, and any words between form the path. "drag 0
				// -50" has no path and so falls through to UICamera.fallThrough.
				string path = words.Length > 3 ? string.Join(" ", words, 1, words.Length - 3) : null;
				Drag(path == null ? null : Target(path), Number(words[words.Length - 2]), Number(words[words.Length - 1]));
				break;
			case "key":
				// Key names are matched ignoring case. An unknown name throws, and Execute reports
				// it.
				Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "swipe":
				Swipe(Number(rest));
				break;
			case "wait":
				Engine.RunSeconds(Number(rest));
				break;
			case "screen":
				Console.Write(Screen());
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (click, type, drag, key, swipe, wait, screen, quit)");
				break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Target(string path)
	{
		// A path naming a NAME#N sibling is walked a segment at a time; any other is found at once.
		bool indexed = path.Contains("#");
		string[] parts = path.Split('/');
		// If the first segment is not found, go stays null and an ArgumentException names the
		// whole path.
		GameObject go = Engine.Find(indexed ? parts[0] : path);
		for (int i = 1; go != null && indexed && i < parts.Length; i++)
			go = Child(go.transform, parts[i]);
		if (go == null)
			throw new ArgumentException("no object " + path);
		return go;
	}

	static void Send(GameObject go, string message, object value = null)
	{
		if (go != null)
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A target must be active in the hierarchy and have an enabled collider. Otherwise its path is
	/// printed and the action is skipped.
	/// </summary>
	static bool Reachable(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (go.activeInHierarchy && collider != null && collider.enabled)
			return true;
		Console.WriteLine("not clickable: " + PathOf(go));
		return false;
	}

	/// <summary>
	/// The messages are sent straight to the object rather than found by a raycast. The pointer is
	/// held down for one step before the release, OnPress(false) and OnClick.
	/// </summary>
	public static void Click(GameObject go)
	{
		if (!Reachable(go))
			return;
		Input.SetMouse(sMouse, true);
		Send(go, "OnPress", true);
		Engine.Step();
		Input.SetMouse(sMouse, false);
		Send(go, "OnPress", false);
		Send(go, "OnClick");
		Engine.Step();
	}

	public static void Drag(GameObject go, float dx, float dy)
	{
		// Drag skips the Reachable check.
		go = go ?? UICamera.fallThrough;
		if (go == null)
		{
			Console.WriteLine("nothing to drag");
			return;
		}
		const int steps = 6;
		Input.SetMouse(sMouse, true);
		Send(go, "OnPress", true);
		Engine.Step();
		for (int i = 0; i < steps; i++)
		{
			// The move is split into six equal steps. With dx = 60, the pointer sits 10, 20 and so
			// on up to 60 from start, and each OnDrag gets (10, 0).
			Input.SetMouse(sMouse + new Vector3(dx, dy) * (i + 1) / steps, true);
			Send(go, "OnDrag", new Vector2(dx, dy) / steps);
			Engine.Step();
		}
		Input.SetMouse(sMouse, false);
		Send(go, "OnPress", false);
		Engine.Step();
	}

	public static void Type(GameObject go, string text)
	{
		if (!Reachable(go))
			return;
		Send(go, "OnSelect", true);
		Engine.Step();
		Send(go, "OnInput", text);
		Engine.Step();
		Send(go, "OnSelect", false);
		Engine.Step();
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key);
		Engine.Step();
	}

	public static void Swipe(float dx)
	{
		const int steps = 6;
		// Sends no messages, only pointer-down positions over seven steps from 0 to dx, then a
		// release back at the start.
		for (int i = 0; i <= steps; i++)
		{
			Input.SetMouse(sMouse + new Vector3(dx * i / steps, 0), true);
			Engine.Step();
		}
		Input.SetMouse(sMouse, false);
		Engine.Step();
	}

	public static string Screen()
	{
		StringBuilder text = new StringBuilder("labels:\n");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			// A label is listed only if it is enabled, has alpha above zero and has text. Newlines
			// are escaped so each label stays on one line.
			if (label.enabled && label.color.a > 0 && !string.IsNullOrEmpty(label.text))
				text.Append("  ").Append(PathOf(label.gameObject)).Append(": ").Append(label.processedText.Replace("\n", "\\n")).Append('\n');
		}
		text.Append("clickable:\n");
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && collider.enabled && Clickable(go))
				text.Append("  ").Append(PathOf(go)).Append('\n');
		}
		return text.ToString();
	}

	static bool Clickable(GameObject go)
	{
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			// DeclaredOnly with a walk up to MonoBehaviour finds handlers declared on any base
			// class, private ones included.
			for (System.Type t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				if (t.GetMethod("OnClick", flags, null, System.Type.EmptyTypes, null) != null || t.GetMethod("OnPress", flags, null, new[] { typeof(bool) }, null) != null)
					return true;
			}
		}
		return false;
	}

	static string PathOf(GameObject go)
	{
		string path = Segment(go.transform);
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = Segment(t) + "/" + path;
		return path;
	}

	// Same-named siblings after the first are told apart as NAME#2, NAME#3, ...
	static string Segment(Transform t)
	{
		// Counts earlier same-named siblings. For children A, B, A, the second A becomes "A#2".
		int n = 1;
		if (t.parent != null)
			foreach (Transform sibling in t.parent)
			{
				if (sibling == t)
					break;
				if (sibling.name == t.name)
					n++;
			}
		return n > 1 ? t.name + "#" + n : t.name;
	}

	static GameObject Child(Transform parent, string segment)
	{
		// Matches on Segment, so "Score#2" picks the second child named Score.
		foreach (Transform child in parent)
			if (Segment(child) == segment)
				return child.gameObject;
		return null;
	}

	class Tee : TextWriter
	{
		readonly TextWriter mFirst, mSecond;

		public Tee(TextWriter first, TextWriter second)
		{
			mFirst = first;
			mSecond = second;
		}

		/// <summary>
		/// Only Write(char) and Write(string) are overridden. Other TextWriter writes reach both
		/// targets through these.
		/// </summary>
		public override Encoding Encoding { get { return mFirst.Encoding; } }

		public override void Write(char value)
		{
			mFirst.Write(value);
			mSecond.Write(value);
		}

		public override void Write(string value)
		{
			mFirst.Write(value);
			mSecond.Write(value);
		}
	}
}
