// Starts the game headless and reads typed commands: tap PATH (or a native dialog's answer), wait SECONDS,
// show, quit.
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
				case "tap":
					// while a native dialog waits, tap YES, NO, RATED, REMIND, DECLINED or CLOSED answers it
					if (AndroidPopUp.current != null && Enum.TryParse(arg, true, out AndroidDialogResult answer)) AndroidPopUp.current.Answer(answer);
					else GameHost.Tap(arg);
					break;
				case "wait": GameHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show": foreach (string text in GameHost.Show()) Console.WriteLine(text); break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("Commands: tap PATH, wait SECONDS, show, quit"); break;
			}
		}
	}
}
