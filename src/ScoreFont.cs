/*
 * Floats the score font upward by showScoreOffset over showScoreTime, then reports to the Level
 * gui. The tween is built once in Awake, paused at once, and replayed by StartEffect.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ScoreFont : MonoBehaviour {

	public float showScoreTime = 1f;
	public float showScoreOffset;
	public EaseType showScoreEase;

	public exSpriteFont font;
	private Tweener tweener;

	void Awake () {
		// The relative flag adds the offset to the current localPosition; AutoKill(false) keeps
		// the tweener alive so Restart can replay it.
		tweener = HOTween.To (font.transform, showScoreTime,
		                      new TweenParms()
		                      .Prop("localPosition", new Vector3(0f, showScoreOffset, 0f), true)
		                      .Ease(showScoreEase)
		                      .OnComplete(OnEndTween).AutoKill(false)
		                      );

		tweener.Pause ();
	}

	public void StartEffect ()
	{
		tweener.Restart ();
	}

	private void OnEndTween ()
	{
		Level.instance.gui.OnEndShowScore(this);
	}

}
