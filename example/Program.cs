// The start of Bolada Mix here: does Unity's part (builds each scene with Scenes, plays its frames,
// delivers clicks and keys) from typed commands, one a line, against the game server at the address
// given as the argument.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Both addresses take the one argument, so every request goes to the server given; with no
		// argument the built-in address stays.
		ServerCom.urlServidor = ServerCom.urlFacebook = args.Length > 0 ? args[0] : ServerCom.urlServidor;
		Play(Console.In, Console.Out);
	}

	/// <summary>Commands: click NAME, key escape, wait SECONDS, show [NAME], quit.</summary>
	public static void Play(TextReader input, TextWriter output)
	{
		Engine.Start(Scenes.Build, "6-Principal");
		// One frame runs the first scene's Start methods before the first command is read.
		Engine.Frame();
		string scene = null;
		for (string line; !Engine.quit; )
		{
			// Checked before each read, so a scene loaded during the last command's frames is
			// reported before the next command.
			if (scene != Engine.scene) output.WriteLine("scene loaded: " + (scene = Engine.scene));
			if ((line = input.ReadLine()) == null || line.Trim() == "quit") return;
			// At most two parts, so a NAME may hold spaces, as in "click Button (Palpitar)".
			string[] words = line.Trim().Split(' ', 2);
			string argument = words.Length > 1 ? words[1] : null;
			switch (words[0])
			{
				case "click":
					if (!Engine.Click(GameObject.Find(argument))) output.WriteLine("nothing to click: " + argument);
					// A scene asked for by the click loads only at the end of a frame.
					Engine.Frame();
					break;
				case "key":
					if (argument == "escape") Engine.PressKey(KeyCode.Escape);
					break;
				// The invariant culture reads "wait 1.5" as one and a half seconds on any locale;
				// an unreadable number falls to the command list.
				case "wait" when float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
					Engine.Run(seconds);
					break;
				case "show":
					foreach (GameObject o in argument == null ? Engine.All() : new[] { GameObject.Find(argument) })
						if (o != null && o.activeInHierarchy && (argument != null || o.transform.parent == null)) Show(o, 0, output);
					break;
				default:
					output.WriteLine("commands: click NAME, key escape, wait SECONDS, show [NAME], quit");
					break;
			}
		}
		output.WriteLine("game quit");
	}

	// The active objects under o, with their labels' texts, sprites' names and sliders' values
	static void Show(GameObject o, int depth, TextWriter output)
	{
		string line = new string(' ', depth * 2) + o.name;
		if (o.GetComponent<UILabel>() != null) line += " \"" + o.GetComponent<UILabel>().text?.Replace("\n", "\\n") + "\"";
		if (o.GetComponent<UISprite>() != null) line += " [" + o.GetComponent<UISprite>().spriteName + "]";
		if (o.GetComponent<UISlider>() != null) line += " = " + o.GetComponent<UISlider>().value;
		output.WriteLine(line);
		for (int i = 0; i < o.transform.childCount; i++)
			if (o.transform.GetChild(i).gameObject.activeSelf) Show(o.transform.GetChild(i).gameObject, depth + 1, output);
	}
}
