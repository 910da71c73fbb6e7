// Stand-in for the ex2D sprite plug-in: sprites, atlases and sprite fonts as plain components, drawn by nothing.
using System;
using UnityEngine;

public class exSpriteBase : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public Color color = Color.white;
	public float width = 1f;
	public float height = 1f;
}

public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public int index;

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
	{
		this.atlas = atlas;
		this.index = index;
	}
}

public class exAtlas : UnityEngine.Object
{
	public string[] frames;

	/// <summary>-1 when the atlas has no frame of that name.</summary>
	public int GetIndexByName(string name) { return Array.IndexOf(frames, name); }
}

public class exSpriteFont : exSpriteBase
{
	public string text;
}
