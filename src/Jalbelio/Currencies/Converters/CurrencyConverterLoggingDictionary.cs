using System.Collections.Generic;

namespace Jalbelio.Currencies.Converters
{
	/// <summary>
	/// The buckets that tracking reports converted quantities in, from comma-separated ranges such as
	/// "0-49,50-159,1600+" (the last one open-ended). A quantity is labelled with its range.
	/// </summary>
	public class CurrencyConverterLoggingDictionary
	{
		private class Step
		{
			public int min;
			public int max;
			public string label;
		}

		private List<Step> steps;

		public CurrencyConverterLoggingDictionary(string conversionTrackingSteps)
		{
			UpdateConversionTrackingSteps(conversionTrackingSteps);
		}

		public void UpdateConversionTrackingSteps(string conversionTrackingSteps)
		{
			steps = new List<Step>();
			foreach (string range in conversionTrackingSteps.Split(','))
			{
				string label = range.Trim();
				if (label.Length == 0)
				{
					continue;
				}
				if (label.EndsWith("+"))
				{
					steps.Add(new Step { min = int.Parse(label.TrimEnd('+')), max = int.MaxValue, label = label });
				}
				else
				{
					string[] bounds = label.Split('-');
					steps.Add(new Step { min = int.Parse(bounds[0]), max = int.Parse(bounds[1]), label = label });
				}
			}
		}

		/// <summary>
		/// The range holding quantity; the quantity itself when no range holds it.
		/// </summary>
		public string GetLabel(int quantity)
		{
			foreach (Step step in steps)
			{
				if (quantity >= step.min && quantity <= step.max)
				{
					return step.label;
				}
			}
			return quantity.ToString();
		}
	}
}
