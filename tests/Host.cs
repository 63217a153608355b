using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's part for the tests, as the example does.
static class Host
{
	// Loads the example's GamePlay scene with sound on, letting the test change it before it starts.
	public static GameController Load(Action<GameController> change = null)
	{
		SoundManager.SetSoundEnabled(true);
		Engine.Clear();
		Engine.levels["GamePlay"] = () =>
		{
			GamePlayScene.Build();
			change?.Invoke(Controller());
		};
		Application.LoadLevel("GamePlay");
		Engine.Frame();
		return Controller();
	}

	public static GameController Controller()
	{
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static void Tap(float x, float y)
	{
		Program.Press(x, y, x, y);
	}

	// The first tap on the field, on the start lane, and the start animation.
	public static void StartRun()
	{
		Tap(60f, 90f);
		Engine.Run(0.4f);
	}

	public static Vector3 Position(string name)
	{
		return GameObject.Find(name).transform.position;
	}
}
