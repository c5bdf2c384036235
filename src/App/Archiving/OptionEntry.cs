/*
 * Pairs a key with an on/off flag; both are fixed at construction and readable only within the
 * assembly.
 */
namespace App.Archiving
{
	internal class OptionEntry
	{
		private readonly string key;

		private readonly bool isEnabled;

		internal OptionEntry(string key, bool isEnabled)
		{
			this.key = key;
			this.isEnabled = isEnabled;
		}

		internal string Key
		{
			get
			{
				return key;
			}
		}

		internal bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
		}
	}
}
