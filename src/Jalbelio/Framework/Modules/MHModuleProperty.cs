using System.Globalization;

namespace Jalbelio.Framework.Modules
{
	/// <summary>
	/// One named value of a module, kept as text and read in the type the caller needs.
	/// </summary>
	[System.Serializable]
	public class MHModuleProperty
	{
		public string name;
		public string value;

		public MHModuleProperty(string name, string defaultValue)
		{
			this.name = name;
			this.value = defaultValue;
		}

		public string AsString
		{
			get { return value; }
		}

		public int AsInt
		{
			get { return int.Parse(value, CultureInfo.InvariantCulture); }
		}

		public float AsFloat
		{
			get { return float.Parse(value, CultureInfo.InvariantCulture); }
		}

		public double AsDouble
		{
			get { return double.Parse(value, CultureInfo.InvariantCulture); }
		}

		public bool AsBool
		{
			get { return bool.Parse(value); }
		}
	}
}
