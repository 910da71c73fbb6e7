using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game at MainMenu and runs it on typed commands: click NAME, key NAME, swipe DX,
/// frames N, net on|off, show, quit. --debug makes a debug build; --open N starts
/// with a save in which the levels before N are won.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Debug.isDebugBuild = args.Contains("--debug");
		int open = Array.IndexOf(args, "--open");
		if (open >= 0) Scenes.SavedProgress(int.Parse(args[open + 1]));
		Scenes.Start();
		Scenes.Frames(2);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
				case "click":
					if (!Scenes.Click(arg)) Console.WriteLine("no active object " + arg);
					break;
				case "key": Scenes.Key(Enum.Parse<KeyCode>(arg)); break;
				case "swipe": Scenes.Swipe(float.Parse(arg)); break;
				case "frames": Scenes.Frames(int.Parse(arg)); break;
				case "net":
					Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				case "show": Console.Write(Scenes.Show()); break;
				case "quit": return 0;
				default: Console.WriteLine("commands: click NAME, key NAME, swipe DX, frames N, net on|off, show, quit"); break;
			}
		}
		return 0;
	}
}
