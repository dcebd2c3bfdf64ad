// Stand-in for I2 Localization's term table: one "TERM<tab>text" line a term.
using System.Collections.Generic;

namespace I2.Loc
{
	public class LanguageSource
	{
		private Dictionary<string, string> terms = new Dictionary<string, string>();

		public LanguageSource(string table)
		{
			foreach (string line in table.Split('\n'))
			{
				string[] parts = line.TrimEnd('\r').Split('\t');
				if (parts.Length == 2)
				{
					terms[parts[0]] = parts[1];
				}
			}
		}

		public string GetTermTranslation(string term)
		{
			string text;
			return terms.TryGetValue(term, out text) ? text : null;
		}
	}
}
