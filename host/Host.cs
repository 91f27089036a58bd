using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads a level, plays frames from an input script read line by line as it
/// arrives, and prints the screen after each line.
/// </summary>
public static class Host
{
	static void Main(string[] args)
	{
		Load(args.Length > 0 ? args[0] : "s_title");
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Play(line))
				Print();
		}
	}

	/// <summary>
	/// Registers every scene's code and loads the level.
	/// </summary>
	public static void Load(string level)
	{
		Scenes.Register();
		Engine.Load(level);
	}

	/// <summary>
	/// Plays one script line, `frames [button ...] [axis=value ...]` with `#` starting a comment: holds
	/// those inputs for that many frames of 1/60 s. False for a line with nothing to play.
	/// </summary>
	public static bool Play(string line)
	{
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return false;
		Engine.Held.Clear();
		foreach (string word in words.Skip(1))
		{
			string[] input = word.Split('=');
			Engine.Held[input[0]] = input.Length > 1 ? float.Parse(input[1]) : 1;
		}
		for (int frame = int.Parse(words[0]); frame > 0; frame--)
			Engine.Step(1 / 60f);
		return true;
	}

	/// <summary>
	/// The time and level, then every object with its children indented under it.
	/// </summary>
	static void Print()
	{
		Console.WriteLine("== " + Time.time.ToString("0.00") + " " + Engine.Level);
		foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null))
			Print(root.transform, "");
	}

	static void Print(Transform transform, string indent)
	{
		string line = indent + transform.gameObject.name + " (" + transform.position.x.ToString("0.##") + ", " + transform.position.y.ToString("0.##") + ")";
		if (transform.localScale.x < 0)
			line += " left";
		tk2dSpriteAnimator animator = transform.GetComponent<tk2dSpriteAnimator>();
		if (animator != null)
			line += " clip " + animator.clip;
		tk2dTextMesh text = transform.GetComponent<tk2dTextMesh>();
		if (text != null)
			line += " text \"" + text.text + "\"";
		tk2dBaseSprite sprite = transform.GetComponent<tk2dBaseSprite>();
		if (sprite != null)
			line += " alpha " + sprite.color.a.ToString("0.##") + " sprite " + sprite.spriteId;
		Camera camera = transform.GetComponent<Camera>();
		if (camera != null)
		{
			Color c = camera.backgroundColor;
			line += " background " + (c.Equals(Color.green) ? "green" : c.Equals(Color.red) ? "red" : c.r + " " + c.g + " " + c.b);
		}
		Console.WriteLine(line);
		foreach (Transform child in transform.children)
			Print(child, indent + "  ");
	}
}
