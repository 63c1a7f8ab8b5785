using System;
using UnityEngine;

/// <summary>
/// The start: loads the level-select scene and reads the player's commands from standard input,
/// one a line. "--data DIR" is the folder of the saved progress (PlayerPrefs).
/// </summary>
public static class Program {

	public static int Main (string[] args) {
		string dataFolder = null;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--data") {
				dataFolder = args[i + 1];
			}
		}
		GameHost.Start (dataFolder);
		Console.WriteLine ("Commands: wait S | tap X Y | tap NAME | drag X1 Y1 X2 Y2 | drag X1 Y1 NAME | app pause|resume | key NAME | scroll D | click Type.Method [arg] | show | quit");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine ()) != null) {
			if (line.Trim () == "quit") {
				break;
			}
			try {
				Console.Write (GameHost.Execute (line));
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
		}
		// The game ends as Unity ends it: the PlayerPrefs are written.
		PlayerPrefs.Save ();
		return 0;
	}
}
