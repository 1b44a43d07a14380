// The player's entry point: registers the levels, loads the first, then runs paced frames and the typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main()
	{
		string prefs = System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
		// PLAYERPREFS_FILE picks the prefs file; when it is unset or empty, playerprefs.txt beside
		// the executable is used.
		PlayerPrefs.FilePath = string.IsNullOrEmpty(prefs) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "playerprefs.txt") : prefs;
		Engine.Paced = true;
		Levels.RegisterAll();
		Application.LoadLevel(0);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lines.Add(line);
			// CompleteAdding at end of input lets IsCompleted turn true once the queue is drained,
			// which ends the loop.
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		bool quit = false;
		while (!quit)
		{
			Engine.Step();
			string line;
			// After each frame every queued line runs. A "quit" line stops at once without being
			// executed, and the lines after it are dropped.
			while (!quit && lines.TryTake(out line))
			{
				quit = line.Trim() == "quit";
				if (!quit)
					Player.Execute(line);
			}
			quit |= lines.IsCompleted;
		}
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
	}
}
