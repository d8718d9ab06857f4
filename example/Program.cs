using System;
using UnityEngine;

// The start: does the engine's part. It creates ROOT through the game's first script, runs frames
// until the game is ready, then hands each message of the command line to the game as a tap would.
static class Program
{
	const float FrameTime = 0.1f;

	static void Main(string[] args)
	{
		ObjBase.initROOT();
		while (!Root.IsReady())
			Host.RunFrame(FrameTime);

		Console.WriteLine("language: " + PUBLIC.language);
		Console.WriteLine("coins: " + ACCOUNT.GetMoney().ToString());
		Console.WriteLine("lives: " + ACCOUNT.GetLife());

		foreach (string message in args)
		{
			ObjBase.SendMessageUp(message);
			for (int i = 0; i < 30; i++)
				Host.RunFrame(FrameTime);
			Console.WriteLine(message + " -> scene: " + Application.loadedLevelName);
		}
	}
}
