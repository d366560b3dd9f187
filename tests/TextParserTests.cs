using System.IO;
using UnityEngine;
using Xunit;

public class TextParserTests
{
	[Fact]
	public void ConvertsSpeakerLinesToFungusMarkup()
	{
		PlayerLoop.Reset();
		string dir = Directory.CreateTempSubdirectory().FullName;
		string input = Path.Combine(dir, "in.txt"), output = Path.Combine(dir, "out.txt");
		File.WriteAllLines(input, new[] { "Lvl1", "1|Hello", "2|World" });
		var parser = new GameObject("Parser").AddComponent<TextParser>();
		parser.dialogueInPath = input;
		parser.dialogueOutPath = output;
		parser.doEet = true;
		PlayerLoop.Frame();
		string[] lines = File.ReadAllLines(output);
		Assert.Equal(new[] { " ", "Lvl1", " ",
			"{color=#00ffffff}Hello{/color}{w=2}", " ",
			"{s=60000}{wp=0}{color=#00ffffff}Hello{/color}{/s}{/wp}", "{color=#ffff00ff}World{/color}{w=2}", " " }, lines);
	}
}
