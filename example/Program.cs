// The console start: dotnet run --project example [-- --data DIR] [--seed N] [--screen WxH] < input
// Reads input commands from standard input, one a line, and prints what the player would see.
using System;
using System.Globalization;
using Example;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = null;
		// Without options the game starts with seed 1 on a 1080x1920 screen.
		int seed = 1, width = 1080, height = 1920;
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			string next = i + 1 < args.Length ? args[i + 1] : null;
			switch (a)
			{
				// Each option that takes a value also consumes the next argument, so its case
				// advances i once more.
				case "--data": data = next; i++; break;
				case "--seed": seed = int.Parse(next, CultureInfo.InvariantCulture); i++; break;
				case "--screen":
					// A value such as 720x1280 splits at 'x' into width 720 and height 1280.
					string[] wh = next.Split('x');
					width = int.Parse(wh[0], CultureInfo.InvariantCulture);
					height = int.Parse(wh[1], CultureInfo.InvariantCulture);
					i++;
					break;
				case "-h":
				case "--help":
					Console.WriteLine("usage: dotnet run --project example [-- --data DIR] [--seed N] [--screen WxH] < commands");
					Console.WriteLine("commands: wait S | key K | hold K S | pad NAME | tap X Y | swipe X1 Y1 X2 Y2 | drag X1 Y1 X2 Y2 | press NAME | click Type.method [args]");
					return 0;
				default:
					Console.Error.WriteLine("unknown option " + a);
					// An unknown option stops before any game starts, with exit code 2; help exits
					// with 0.
					return 2;
			}
		}

		// Game.Start gets Console.WriteLine as its output, so everything the game reports goes to
		// standard output.
		Game game = Game.Start(data, seed, width, height, Console.WriteLine);
		string line;
		int lineNo = 0;
		while ((line = Console.ReadLine()) != null)
		{
			lineNo++;
			// Argument, invalid-operation and format errors from one command are reported with its
			// 1-based input line, and reading goes on; other exceptions end the program.
			try { game.Run(line); }
			catch (ArgumentException e) { Console.WriteLine("input line " + lineNo + ": " + e.Message); }
			catch (InvalidOperationException e) { Console.WriteLine("input line " + lineNo + ": " + e.Message); }
			catch (FormatException e) { Console.WriteLine("input line " + lineNo + ": " + e.Message); }
		}
		return 0;
	}
}
