/*
 * Feeds standard input to Example.Run line by line until input ends or the game quits; a single
 * size argument is ignored, since both are needed.
 */
using System;
using UnityEngine;

/// <summary>Start: dotnet run --project example [width height] &lt; commands.txt</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int width = args.Length > 1 ? int.Parse(args[0]) : 1920, height = args.Length > 1 ? int.Parse(args[1]) : 1080;
		Example.Start(width, height, "playerprefs.txt");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string result = Example.Run(line);
			if (result != null) Console.WriteLine(result);
		}
	}
}
