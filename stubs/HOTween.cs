// Replacement for the HOTween tween library: tweens a named field or property (Color, Vector2, Vector3, float) of a target frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	/// <summary>The hidden object, kept across scene loads, that advances the tweens.</summary>
	class TweenRunner : MonoBehaviour
	{
		internal List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			foreach (Tweener t in tweens.ToList()) {
				if (t.Advance(Time.deltaTime) && t.parms.autoKill) tweens.Remove(t);
			}
		}
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only these two eases exist here, unlike HOTween, whose EaseType has many more, such as
	/// EaseInQuad and EaseOutBounce.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad }

	public class TweenParms
	{
		internal List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool autoKill = true;

		public TweenParms Prop(string name, object end) { return Prop(name, end, false); }
		public TweenParms Prop(string name, object value, bool relative) { props.Add(Tuple.Create(name, value, relative)); return this; }
		public TweenParms Ease(EaseType ease) { this.ease = ease; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
		public TweenParms AutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
	}

	public class Tweener
	{
		internal object target;
		internal TweenParms parms;
		float duration, elapsed;
		bool paused, complete;
		object[] from, to;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			from = parms.props.Select(p => Get(p.Item1)).ToArray();
			to = parms.props.Select((p, i) => p.Item3 ? Add(from[i], p.Item2) : p.Item2).ToArray();
		}

		public void Pause() { paused = true; }

		/// <summary>Starts again from the first value.</summary>
		public void Restart()
		{
			elapsed = 0f;
			paused = complete = false;
			for (int i = 0; i < from.Length; i++) Set(parms.props[i].Item1, from[i]);
		}

		/// <summary>Moves the values on by dt; true once the tween has ended.</summary>
		internal bool Advance(float dt)
		{
			if (paused || complete) return complete;
			elapsed = Math.Min(elapsed + dt, duration);
			float t = duration > 0f ? elapsed / duration : 1f;
			if (parms.ease == EaseType.EaseOutQuad) t = t * (2f - t);
			for (int i = 0; i < from.Length; i++) Set(parms.props[i].Item1, Lerp(from[i], to[i], t));
			if (elapsed >= duration) {
				complete = true;
				if (parms.onComplete != null) parms.onComplete();
			}
			return complete;
		}

		object Get(string name)
		{
			var f = target.GetType().GetField(name);
			return f != null ? f.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
		}

		void Set(string name, object value)
		{
			var f = target.GetType().GetField(name);
			if (f != null) f.SetValue(target, value);
			else target.GetType().GetProperty(name).SetValue(target, value);
		}

		static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			Color c = (Color)a, d = (Color)b;
			return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
		}

		/// <summary>
		/// Only float, Vector2, Vector3 and Color are handled, and any other type fails the Color
		/// cast; HOTween itself tweens more types through its plugins.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
			Color c = (Color)a, d = (Color)b;
			return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
		}
	}

	public static class HOTween
	{
		static TweenRunner runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (runner == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			runner.tweens.Add(tweener);
			return tweener;
		}

		/// <summary>Stops every tween of that target.</summary>
		public static void Kill(object target)
		{
			if (runner != null) runner.tweens.RemoveAll(t => t.target == target);
		}
	}
}
