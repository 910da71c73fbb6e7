using System;
using UnityEngine;

/// <summary>
/// A sprite button: shows overIndex while the pointer is over it, else its normal frame; a disabled or
/// inactive button takes no hover or click. ButtonManager does the hit test.
/// </summary>
public class SimpleButton : MonoBehaviour {
	public exSprite sprite;
	public int normalFrameIndex;
	public int overIndex;
	public int id;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public bool disabled;
	public Action onMouseClick;

	public virtual void init() {
		sprite = GetComponent<exSprite>();
		normalFrameIndex = sprite.index;
		index = normalFrameIndex;
	}

	public void setDisabled(bool disabled) {
		this.disabled = disabled;
	}

	/// <summary>Shows the frame of index.</summary>
	public void changeSprite() {
		sprite.SetSprite(sprite.atlas, index, false);
	}
}
