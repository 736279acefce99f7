// The example that does the Unity player's part: it sets up the emulated Android phone, loads the
// first scene and reads typed commands from standard input, one a line.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
			string scene = "Splash";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
				else { Console.Error.WriteLine("usage: host [--data DIR] [--scene NAME]"); return 2; }
			}
			Scenes.Start(data, scene);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				string output = Commands.Run(line);
				if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
