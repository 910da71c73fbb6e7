// Replacement for the store-price parser: splits a price such as "3$", "$2.99" or "2,99 €" into its number and its currency text.
using System.Text.RegularExpressions;

namespace Herocraft.Utils.MoneyFormat
{
	public static class MoneyForMat
	{
		static string value = "0", description = "";

		/// <summary>The number, with "." as decimal separator; with parse false, the one last parsed.</summary>
		public static string GetValue(string price, bool parse)
		{
			if (parse) Parse(price);
			return value;
		}

		/// <summary>The currency text; with parse false, the one last parsed.</summary>
		public static string GetDescription(string price, bool parse)
		{
			if (parse) Parse(price);
			return description;
		}

		static void Parse(string price)
		{
			Match m = Regex.Match(price, @"\d+(?:[.,]\d+)?");
			value = m.Success ? m.Value.Replace(',', '.') : "0";
			description = (m.Success ? price.Remove(m.Index, m.Length) : price).Trim();
		}
	}
}
