// Stand-in for the install-measurement SDK: logs and keeps what it is asked to measure.
using System.Collections.Generic;
using UnityEngine;

namespace MATSDK
{
	public class MATItem
	{
		public string name;
		public MATItem(string name) { this.name = name; }
	}

	public class MATEvent
	{
		public string name;
		public MATItem[] eventItems;
		public double revenue;
		public string currencyCode;
		public MATEvent(string name) { this.name = name; }
	}

	public static class MATBinding
	{
		public static int sessions;
		public static readonly List<MATEvent> events = new List<MATEvent>();

		/// <summary>
		/// Nothing here reaches the measurement service; the ids are only logged.
		/// </summary>
		public static void Init(string advertiserId, string conversionKey) { Debug.Log("MAT Init " + advertiserId); }
		public static void MeasureSession() { Debug.Log("MAT MeasureSession"); sessions++; }
		public static void MeasureEvent(MATEvent matEvent) { Debug.Log("MAT MeasureEvent " + matEvent.name); events.Add(matEvent); }
	}
}
