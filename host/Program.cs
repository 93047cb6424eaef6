// Starts the game headless and reads typed commands: tap PATH, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		GameHost.Boot(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap": GameHost.Tap(arg); break;
				case "wait": GameHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show": foreach (string text in GameHost.Show()) Console.WriteLine(text); break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("Commands: tap PATH, wait SECONDS, show, quit"); break;
			}
		}
	}
}
