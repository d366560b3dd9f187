/*
 * Turns a plain dialogue file into Fungus-tagged text; ticking doEet makes Update run Translate
 * once. Translate appends to dialogueOutPath: "Lvl" lines are copied between blank lines, and
 * lines starting with 1 to 4 take the text after the first '|' and wrap it in that colour.
 * messages is a five-slot window of recent text with " " placeholders. Each new message displaces
 * enough old slots to cover its estimated screen lines, then the remaining real messages are
 * written as one block.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Fungus;

public class TextParser : MonoBehaviour {

	//To test
	public bool doEet;

	//Path
	public string dialogueInPath;
	public string dialogueOutPath;

	//Colours
	public string colour1 = "#00ffff";
	public string colour2 = "#ffff00";
	public string colour3 = "#ff00ff";
	public string colour4 = "#ffffff";

	public int simpleLineLength = 52;
	public int instantPW = 0;
	public int instantTypeSpeed = 60000;
	public int timeBetweenMessages = 2;
	
	/// <summary>
	/// Start fills it with five placeholders, and Translate keeps the count at five: one Add, then
	/// each loop pass removes one and adds back one after the first.
	/// </summary>
	private List<string> messages = new List<string>(5);

	private List<string> messagesToWrite = new List<string>(5);
	
	void Start () {
		messages.Add (" ");
		messages.Add (" ");
		messages.Add (" ");
		messages.Add (" ");
		messages.Add (" ");
	}

	void Update () {
		if (doEet == true) {
			doEet = false;
			Translate ();
		}
	}

	public bool Translate () {
		Debug.Log ("Translating text");

		try
		{
			string line;
			using StreamReader theReader = new StreamReader(dialogueInPath, Encoding.Default);
			using StreamWriter theWriter = new StreamWriter(dialogueOutPath, true);
			// AutoFlush writes each line straight through, and the writer appends, so repeated
			// runs add to the same file.
			theWriter.AutoFlush = true;

			Debug.Log ("reader " + theReader);
			Debug.Log ("writer " + theWriter);
			
			using (theReader)
			{
				do
				{
					line = theReader.ReadLine();
					
					if (line != null)
					{
						// speaker stays empty for "Lvl" and unrecognised lines, which skips the
						// block below.
						string speaker = string.Empty;
						string disAll = string.Empty;

						if (line.StartsWith ("Lvl")) {
							theWriter.WriteLine(" "); theWriter.WriteLine(line); theWriter.WriteLine(" ");
						} else if (line.StartsWith ("1")) {
							disAll = line.Split ('|') [1];
							speaker = "{color=" + colour1 + "ff}" + disAll + "{/color}";
						} else if (line.StartsWith ("2")) {
							disAll = line.Split ('|') [1];
							speaker = "{color=" + colour2 + "ff}" + disAll + "{/color}";
						} else if (line.StartsWith ("3")) {
							disAll = line.Split ('|') [1];
							speaker = "{color=" + colour3 + "ff}" + disAll + "{/color}";
						} else if (line.StartsWith ("4")) {
							disAll = line.Split ('|') [1];
							speaker = "{color=" + colour4 + "ff}" + disAll + "{/color}";
						}

						if (speaker.Length >= 1) {						
							// Ceiling division: with simpleLineLength 52, a 52-character text
							// gives 1 line and a 53-character text gives 2.
							int lines = (disAll.Length - 1) / simpleLineLength + 1;
							if (lines > 5) {
								Debug.Log ("line is too long! " + disAll);
								Debug.Break ();
							}
							Debug.Log ("Lines: " + lines);
							messages.Add (speaker);
							// Example: a 2-line message turns [A,B,C,D,E] into [C,D,E,new," "],
							// where the placeholder reserves its extra line.
							for (int i = 0; i < lines; i++) {
								messages.RemoveAt (0);
								if (i > 0) {
									messages.Add (" ");
								}
							}
							messagesToWrite.Clear ();
							for (int i = 0; i < messages.Count; i++) {
								if (! messages [i].Equals (" ")) {
									messagesToWrite.Add (messages [i]);
								}
							}
							// Earlier messages reappear fast and the last types normally, then
							// waits; with three, the fast tags open on the first and close after
							// the second.
							if (messagesToWrite.Count == 5) {
								theWriter.WriteLine ("{s=" + instantTypeSpeed + "}{wp=" + instantPW + "}" + messagesToWrite [0]);
								theWriter.WriteLine (messagesToWrite [1]);
								theWriter.WriteLine (messagesToWrite [2]);
								theWriter.WriteLine (messagesToWrite [3] + "{/s}{/wp}");
								theWriter.WriteLine (messagesToWrite [4] + "{w=" + timeBetweenMessages + "}");
							} else if (messagesToWrite.Count == 4) {
								theWriter.WriteLine ("{s=" + instantTypeSpeed + "}{wp=" + instantPW + "}" + messagesToWrite [0]);
								theWriter.WriteLine (messagesToWrite [1]);
								theWriter.WriteLine (messagesToWrite [2] + "{/s}{/wp}");
								theWriter.WriteLine (messagesToWrite [3] + "{w=" + timeBetweenMessages + "}");
							} else if (messagesToWrite.Count == 3) {
								theWriter.WriteLine ("{s=" + instantTypeSpeed + "}{wp=" + instantPW + "}" + messagesToWrite [0]);
								theWriter.WriteLine (messagesToWrite [1] + "{/s}{/wp}");
								theWriter.WriteLine (messagesToWrite [2] + "{w=" + timeBetweenMessages + "}");
							} else if (messagesToWrite.Count == 2) {
								theWriter.WriteLine ("{s=" + instantTypeSpeed + "}{wp=" + instantPW + "}" + messagesToWrite [0] + "{/s}{/wp}");
								theWriter.WriteLine (messagesToWrite [1] + "{w=" + timeBetweenMessages + "}");
							} else if (messagesToWrite.Count == 1) {
								theWriter.WriteLine (messagesToWrite [0] + "{w=" + timeBetweenMessages + "}");
							}

							Debug.Log ("messages: " + messages);
							theWriter.WriteLine (" ");
						}	
					}
				}
				while (line != null);

				theReader.Close();
				return true;
			}
		}

		catch (System.Exception e)
		{
			// A "1" to "4" line without '|' throws on the Split and ends here with false; lines
			// already written stay in the file.
			Debug.Log("{0}\n" + e.Message);
			return false;
		}
	}
}
