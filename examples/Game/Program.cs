using System;

/// <summary>The start: launches the game and reads the player's commands from standard input.</summary>
public static class Program
{
	public static void Main()
	{
		Host.Launch(Environment.TickCount);
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
	}
}
