/*
 * Shows a counter as an icon with an "x"+count label, or an infinity sign for -1. On each change
 * it snaps everything to a larger or smaller scale and tweens it back to the original scale taken
 * in Start. With hideOnZero, a count of 0 hides all three parts.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PookCounter : MonoBehaviour {
	public exSprite icon;
	public exSpriteFont number;
	public exSpriteBase infinitySign;
	public float decraseScaleFactor = 0.5f;
	public float incraseScaleFactor = 1.5f;
	public float scaleTime = 1f;
	public bool hideOnZero = true;
	public EaseType easeType;

	private Vector2 initScale;
	private Vector2 initScaleSprite;
	private Vector2 initInfSignScale;
	private int oldCounter = 0;

	void Start() {
		initScale = number.scale;
		initScaleSprite = icon.scale;
		initInfSignScale = infinitySign.scale;
		Set (0);
	}

	/// <summary>
	/// Repeated calls with the same count do nothing, except -1, which replays the scale animation.
	/// With hideOnZero false, a count of 0 shows only the icon.
	/// </summary>
	public void Set(int counter) {
		number.text = "x" + counter;
		if (counter == 0 && hideOnZero) {
			oldCounter = 0;
			icon.enabled = false;
			number.enabled = false;
			infinitySign.enabled = false;
		} else {
			if ((oldCounter == counter) && (counter != -1)) {
				return;
			}
			// Going from 2 to 5, or to -1 from any other count, grows by incraseScaleFactor; going
			// from 5 to 2 shrinks. A repeated -1 gives false here, so it replays with
			// decraseScaleFactor.
			bool inc = (counter > oldCounter || (counter == -1 && oldCounter != -1));
			oldCounter = counter;
			icon.enabled = true;
			number.enabled = (counter > 0);
			infinitySign.enabled = (counter == -1);
			// Running tweens are killed so the new ones start from the scale set just below.
			HOTween.Kill (number);
			HOTween.Kill (icon);
			HOTween.Kill (infinitySign);

			float f = inc ? incraseScaleFactor : decraseScaleFactor;
			number.scale = initScale * f;
			icon.scale = initScaleSprite * f;
			infinitySign.scale = initInfSignScale * f;

			HOTween.To (number, scaleTime, new TweenParms ().Prop ("scale", initScale).Ease (easeType));
			HOTween.To (icon, scaleTime, new TweenParms ().Prop ("scale", initScaleSprite).Ease (easeType));
			HOTween.To (infinitySign, scaleTime, new TweenParms ().Prop ("scale", initInfSignScale).Ease (easeType));
		}
	}
}
