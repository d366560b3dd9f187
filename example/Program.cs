using System;

/// <summary>
/// Starts the game on plain stand-ins of the engine: reads commands, one a line, from standard input.
/// PlayerPrefs live in PlayerPrefs.txt in the working directory, so a second run resumes.
/// </summary>
public static class Program
{
	public static void Main()
	{
		var host = new Host("PlayerPrefs.txt");
		Console.WriteLine(host.Status());
		string line;
		while ((line = Console.ReadLine()) != null) host.Execute(line);
	}
}
