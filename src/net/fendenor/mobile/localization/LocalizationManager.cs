/*
 * Loads localization tables from text resources holding lines of the form "key" = "value"; and
 * looks strings up across them. The constructor loads the Turkish file when the system language is
 * Turkish and the English one otherwise. Files loaded later take priority in GetLocalizedString,
 * and an unknown key is returned unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Text.RegularExpressions;


namespace net.fendenor.mobile.localization
{
	public class LocalizationManager : ILocalizationManager
	{
		protected class LocalizationTable : Dictionary<string, string>
		{
		}
		protected class LocalizationTables : Dictionary<string, LocalizationTable>
		{
		}
		
		protected List<string> files{ get; private set; }
		protected LocalizationTables tables{ get; private set; }
		
		public LocalizationManager()
		{
			files = new List<string> ();
			tables = new LocalizationTables ();
			
			string localizableFile = "Localizables.English";

			if(Application.systemLanguage==SystemLanguage.Turkish)
			{
				localizableFile = "Localizables.Turkish";
			}

			LoadLocalizationFile (localizableFile);
		}
		
		public void LoadLocalizationFile (string path)
		{
			// Loading the same path twice is ignored.
			if (!files.Contains (path)) {
				files.Add (path);
				tables.Add (path, LoadFile(path));
			}
		}

		public void UnloadLocalizationFile (string path)
		{
			if (files.Contains (path)) {
				tables.Remove (path);
				files.Remove (path);
			}
		}
		
		public string GetLocalizedString (string key)
		{
			// Searches from the most recently loaded file back, so later files override earlier
			// ones.
			for (int i = files.Count - 1; i >= 0; --i) {
                var path = files[i];
                LocalizationTable table;
                string result;
                if (tables.TryGetValue(path, out table) && table.TryGetValue(key, out result)) {
                    return result;
                }
			}
            
			return key;
		}

		/// <summary>
		/// Strips block comments, valid entries, line comments and then all whitespace. Any
		/// leftover text means a malformed line, and it is logged along with the text as it stood
		/// before the whitespace pass.
		/// </summary>
		public bool ValidateFile(string path)
		{
            var file = Resources.Load(path) as TextAsset;
			string data = file.text;
			data = DeleteRegexMatches(data,multiLineCommentRegex, RegexOptions.Singleline);
			// Key/value lines go before single-line comments, so a "//" inside a value stays.
			data = DeleteRegexMatches(data,localizationKeyValueRegex, RegexOptions.Multiline);
			data = DeleteRegexMatches(data,singleLineCommentRegex, RegexOptions.Multiline);
			string errorString = string.Copy(data);
			//remove line returns spaces and tabs. If there is something left, it's an error. 
			data = DeleteRegexMatches(data,"([\\s]*)",RegexOptions.Singleline);
			if(!string.IsNullOrEmpty(data))
			{
				Debug.LogError("Error in Localization File ["+path+"]\n" + errorString);
				return false;
			}
			return true;
		}

		string singleLineCommentRegex
		{
			get
			{
				return @"(\/\/(.*?)$)";
			}
		}

		string multiLineCommentRegex
		{
			get
			{
				return @"(\/\*(.*?)\*\/)";
			}
		}

		string localizationKeyValueRegex
		{
			get
			{
				// Group 1 is the key and group 2 the value. Both must be in double quotes, and the
				// line must end with at least one semicolon.
				return @"^[\s]*[""]{1}(.+)[""]{1}[\s]*[=][\s]*[""]{1}(.*)[""]{1}[\s]*[;]+";
			}
		}

		private LocalizationTable LoadFile (string path)
		{
            var file = Resources.Load(path) as TextAsset;
			string data = file.text;
			// Entries inside a block comment are not loaded.
			data = DeleteRegexMatches(data,multiLineCommentRegex, RegexOptions.Singleline);
			// Multiline lets ^ anchor each entry at the start of a line.
			MatchCollection matches = Regex.Matches (data,localizationKeyValueRegex, RegexOptions.Multiline);
			LocalizationTable table = new LocalizationTable();
            foreach (Match match in matches) {
                // Dictionary.Add throws when a key repeats within the same file.
                table.Add(match.Groups[1].Value, match.Groups[2].Value);
            }
			return table;
		}

		/// <summary>
		/// Each matched text is removed everywhere it occurs, not only at its match position. Empty
		/// matches, which the whitespace pattern in ValidateFile produces, are skipped because
		/// string.Replace rejects an empty search string.
		/// </summary>
		string DeleteRegexMatches (string file, string pattern, RegexOptions options)
		{
			MatchCollection matches = Regex.Matches (file,pattern,options);
			foreach(Match match in matches)
			{
				if(!string.IsNullOrEmpty(match.Value))
				{
					file = file.Replace(match.Value,string.Empty);
				}
			}
			return file;
		}
	}
}
