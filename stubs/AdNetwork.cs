// Stand-in for an ad network: caches, shows and hides ads of a kind ("banner", "interstitial", "video"), logging each.
using System.Collections.Generic;
using UnityEngine;

public class AdNetwork
{
	public readonly string name;
	public readonly List<string> shown = new List<string>();
	readonly HashSet<string> cached = new HashSet<string>();

	public AdNetwork(string name) { this.name = name; }

	public void Cache(string kind) { cached.Add(kind); }
	public bool IsCached(string kind) { return cached.Contains(kind); }
	public void Hide(string kind) { Debug.Log(name + " hide " + kind); }

	/// <summary>A banner always shows; a video or interstitial only when cached, and it is used up.</summary>
	public bool Show(string kind)
	{
		if (kind != "banner" && !cached.Remove(kind)) return false;
		Debug.Log(name + " show " + kind);
		shown.Add(kind);
		return true;
	}
}
