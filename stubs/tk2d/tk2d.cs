// Stand-in for 2D Toolkit (tk2d): the sprite, the sprite animator and the text mesh keep what the game
// sets, so that the host can print it; nothing is drawn. Not 2D Toolkit's code.
using UnityEngine;

/// <summary>
/// Plays named clips; a clip goes on until another one is played.
/// </summary>
public class tk2dSpriteAnimator : Component
{
	internal string clip;

	public void Play(string name)
	{
		clip = name;
	}

	public bool IsPlaying(string name)
	{
		return clip == name;
	}
}

public class tk2dBaseSprite : Component
{
	public Color color = new Color(1, 1, 1, 1);
	internal int spriteId;

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}
}

public class tk2dTextMesh : Component
{
	public string text;
}
