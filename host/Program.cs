// Starts the game headless and reads typed commands that stand in for the device: tap PATH or tap X Y
// (or a native dialog's answer), drag X0 Y0 X1 Y1 SECONDS, tilt X Y, leave, back, type [PATH] TEXT,
// gui LABEL, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		GameHost.Boot(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"), args.Length > 1 ? args[1] : "SplashScene");
		Run(Console.In);
	}

	/// <summary>Carries out each typed line until quit or the end of the input.</summary>
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			string[] words = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] n = Numbers(words);
			switch (parts[0])
			{
				case "tap":
					// while a native dialog waits, tap YES, NO, RATED, REMIND, DECLINED or CLOSED answers it
					if (AndroidPopUp.current != null && Enum.TryParse(arg, true, out AndroidDialogResult answer)) AndroidPopUp.current.Answer(answer);
					else if (n != null && n.Length == 2) GameHost.Tap(new Vector3(n[0], n[1], 0f));
					else GameHost.Tap(arg);
					break;
				case "drag":
					if (n != null && n.Length == 5) GameHost.Drag(new Vector3(n[0], n[1], 0f), new Vector3(n[2], n[3], 0f), n[4]);
					else Help();
					break;
				case "tilt":
					if (n != null && n.Length == 2) GameHost.Tilt(n[0], n[1]);
					else Help();
					break;
				case "leave": GameHost.Pause(true); break;
				case "back": GameHost.Pause(false); break;
				case "type":
					// type PATH TEXT fills a text input; type TEXT alone goes to the editor panel's text field
					string[] pathAndText = arg.Split(new[] { ' ' }, 2);
					if (pathAndText.Length < 2 || !GameHost.TypeText(pathAndText[0], pathAndText[1])) GUI.QueueText(arg);
					break;
				case "gui": GameHost.Gui(arg); break;
				case "wait":
					if (n != null && n.Length == 1) GameHost.Wait(n[0]);
					else Help();
					break;
				case "show": foreach (string text in GameHost.Show()) Console.WriteLine(text); break;
				case "quit": return;
				case "": break;
				default: Help(); break;
			}
		}
	}

	static float[] Numbers(string[] words)
	{
		var n = new float[words.Length];
		for (int i = 0; i < words.Length; i++)
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])) return null;
		return n;
	}

	static void Help()
	{
		Console.WriteLine("Commands: tap PATH, tap X Y, drag X0 Y0 X1 Y1 SECONDS, tilt X Y, leave, back, type [PATH] TEXT, gui LABEL, wait SECONDS, show, quit");
	}
}
