using System;

/// <summary>The start: loads the scene named on the command line (Splash if none) and runs Play's commands from standard input.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Splash";
		if (!Host.Start(scene))
		{
			Console.Error.WriteLine("No scene named '" + scene + "'. Scenes: " + string.Join(", ", Host.SceneNames()));
			return 1;
		}
		bool interactive = !Console.IsInputRedirected;
		while (!Host.Quit)
		{
			if (interactive) Console.Write("> ");
			string line = Console.ReadLine();
			if (line == null) break;
			string output = Host.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		return 0;
	}
}
