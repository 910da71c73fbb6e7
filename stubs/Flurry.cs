// Stand-in for the Flurry analytics service: logs and keeps each event.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
	public class Flurry
	{
		public static readonly Flurry Instance = new Flurry();
		public bool sessionStarted;
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		/// <summary>
		/// The keys are ignored here, and nothing is sent to the service.
		/// </summary>
		public void StartSession(string androidKey, string iosKey) { Debug.Log("Flurry StartSession"); sessionStarted = true; }

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("Flurry " + eventName + " " + string.Join(",", parameters));
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		}
	}
}
