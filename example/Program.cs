// The start: does the host's part. Loads the GamePlay scene and plays it from typed commands, one a
// line, printing after each what the screen shows (the texts of the active text meshes).
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.levels["GamePlay"] = GamePlayScene.Build;
		Application.LoadLevel("GamePlay");
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit"; )
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] n = words.Skip(1).Select(w => float.TryParse(w, out float f) ? f : 0f).ToArray();
			switch (words.FirstOrDefault())
			{
				case "tap": Press(n[0], n[1], n[0], n[1]); break;
				case "swipe": Press(n[0], n[1], n[2], n[3]); break;
				case "escape": Input.escape = true; Engine.Frame(); break;
				case "wait": Engine.Run(n[0]); break;
				// The sound setting, as a settings button would change it.
				case "sound":
					SoundManager.SetSoundEnabled(words[1] == "on");
					GameObject.FindGameObjectWithTag("GameController")?.GetComponent<GameController>().WorkOnBackgroundSounds();
					break;
				default: Console.WriteLine("commands: tap X Y, swipe X1 Y1 X2 Y2, escape, wait S, sound on|off, quit"); break;
			}
			Console.WriteLine("screen: " + Screen());
		}
		Engine.Quit();
	}

	// What the screen shows: the texts of the active text meshes.
	public static string Screen()
	{
		return string.Join(" | ", UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != "").Select(t => t.text.Replace("\n", " ")));
	}

	// The left mouse button pressed at one point, and released at the other on the next frame.
	public static void Press(float x1, float y1, float x2, float y2)
	{
		Input.mousePosition = new Vector3(x1, y1, 0f);
		Input.mouseDown = true;
		Engine.Frame();
		Input.mousePosition = new Vector3(x2, y2, 0f);
		Input.mouseUp = true;
		Engine.Frame();
	}
}
