using System;
using System.Linq;
using IxreVio;

/// <summary>
/// Prints the hex of each text encrypted by IxreVioService. Usage:
/// Encrypt [--key KEY16] [--iv IV16] TEXT...
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int i = 0;
		for (; i + 1 < args.Length && args[i].StartsWith("--"); i += 2)
		{
			if (args[i] == "--key") IxreVioService.Key = args[i + 1];
			else if (args[i] == "--iv") IxreVioService.IV = args[i + 1];
			else break;
		}
		if (i >= args.Length)
		{
			Console.Error.WriteLine("usage: Encrypt [--key KEY16] [--iv IV16] TEXT...");
			return 1;
		}
		foreach (string text in args.Skip(i)) Console.WriteLine(IxreVioService.CreateEncryptedString(text));
		return 0;
	}
}
