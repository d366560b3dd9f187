// Small replacement for the Fungus dialogue library: a Flowchart holds named blocks and boolean
// variables, and runs one block at a time, a command after another, each taking its own time.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
	public class Flowchart : MonoBehaviour
	{
		public List<Block> blocks = new List<Block>();
		public List<string> trueVariables = new List<string>();

		Block running;
		int next;
		float waitUntil;

		public Block FindBlock(string blockName)
		{
			foreach (var b in blocks) if (b.blockName == blockName) return b;
			return null;
		}

		/// <summary>Starts the block at once; its later commands follow in Update.</summary>
		public bool ExecuteBlock(string blockName)
		{
			Block b = FindBlock(blockName);
			if (b == null) return false;
			running = b;
			next = 0;
			waitUntil = Time.time;
			Advance();
			return true;
		}

		public void SetBooleanVariable(string key, bool value)
		{
			trueVariables.Remove(key);
			if (value) trueVariables.Add(key);
		}

		public bool GetBooleanVariable(string key) => trueVariables.Contains(key);

		void Update()
		{
			Advance();
		}

		void Advance()
		{
			while (running != null && Time.time >= waitUntil)
			{
				if (next >= running.CommandList.Count)
				{
					running = null;
					break;
				}
				Command cmd = running.CommandList[next++];
				cmd.Execute();
				waitUntil = Time.time + cmd.Duration();
			}
		}
	}

	public class Block : Object
	{
		public string blockName;
		public List<Command> CommandList = new List<Command>();
		public Block(string blockName, params Command[] commands)
		{
			this.blockName = blockName;
			name = blockName;
			CommandList.AddRange(commands);
		}
	}

	public abstract class Command : Object
	{
		public abstract void Execute();
		public abstract string GetSummary();
		/// <summary>Seconds before the next command of the block runs.</summary>
		public virtual float Duration() => 0f;
	}

	/// <summary>Shows its text; the block waits as long as a reader would take.</summary>
	public class Say : Command
	{
		public string storyText;
		public float charactersPerSecond = 20f;
		public Say(string storyText) { this.storyText = storyText; }
		public override void Execute() => Debug.Log("Say: " + storyText);
		public override string GetSummary() => storyText;
		public override float Duration() => 1f + storyText.Length / charactersPerSecond;
	}

	/// <summary>Calls a named method on the scripts of a target object.</summary>
	public class CallMethod : Command
	{
		public GameObject targetObject;
		public string methodName;
		public CallMethod(GameObject targetObject, string methodName) { this.targetObject = targetObject; this.methodName = methodName; }
		public override void Execute() => targetObject.SendMessage(methodName);
		public override string GetSummary() => targetObject.name + " : " + methodName;
	}
}
