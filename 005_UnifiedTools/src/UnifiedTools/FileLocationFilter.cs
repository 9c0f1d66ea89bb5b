/*
 * Builds the filter strings that file open and save dialogs take: each entry pairs a description
 * with wildcard patterns as "Name (pattern) |pattern", and entries are joined by "|". Each
 * location maps to a suffix category, and each category maps to a semicolon-separated pattern list
 * whose first element is its default extension. GetFilter turns locations or categories into
 * description/pattern pairs and passes them to GetFilterFromRaw, which formats them and appends an
 * all-files entry. Nothing here changes the two maps after type initialization.
 */
using System;
using System.Collections.Generic;
using UnifiedTranslation;
using System.Threading;
using System.Reflection;

namespace UnifiedTools
{
	public static class FileLocationFilter
	{
		/// <summary>
		/// Pattern lists per category, separated by semicolons. The first pattern is what
		/// GetDefaultSuffix returns, so reordering an entry changes that category's default
		/// extension. Entries of "*" match any name, and looking up a category with no entry throws
		/// KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<FileSuffixEnum, string> suffices = new Dictionary<FileSuffixEnum, string>
		{
			{FileSuffixEnum.All, "*.*"},
			{FileSuffixEnum.Sound, "*.wav"},
			{FileSuffixEnum.Media, "*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.txt;*.pdf;*.htm;*.html;*.mpg;*.mpeg;*.mp3;*.mp4;*.wma;*.wmv;*.avi;*.wav;*.264"},
			{FileSuffixEnum.Picture, "*.png;*.jpg;*.jpeg;*.bmp;*.gif"},
			{FileSuffixEnum.Document, "*.txt;*.pdf;*.htm;*.html;"},
			{FileSuffixEnum.Text, "*.txt"},
			{FileSuffixEnum.Handler, "*.hnx"},
			{FileSuffixEnum.Trend, "*.tnd"},
			{FileSuffixEnum.Scenario, "*.scx;*.sca;*.sce;*.esce;*.scb;*.sct;*.scn;*.scj;*.scm"},
			{FileSuffixEnum.Theme, "*.thx;*.thm"},
			{FileSuffixEnum.ScenarioOrTheme, "*.scx;*.sca;*.sce;*.esce;*.scb;*.sct;*.scn;*.scj;*.scm;*.thx;*.thm"},
			{FileSuffixEnum.LegacyScenario, "*.sca;*.sce;*.esce;*.scb;*.sct;*.scn;*.scj;*.scm"},
			{FileSuffixEnum.EncryptedScenario, "*.esce;"},
			{FileSuffixEnum.Xml, "*.xml"},
			{FileSuffixEnum.MonitorLayout, "*.monlt"},
			{FileSuffixEnum.Icons, "*.png;*.jpg;*.jpeg"},
			{FileSuffixEnum.OfflinePackages, "*.zip"},
			{FileSuffixEnum.Phase, "*.phx"},
			{FileSuffixEnum.IAProfiles, "*.ricfg"},
			{FileSuffixEnum.WindowLayouts, "*"},
			{FileSuffixEnum.CtgFile, "*"},
			{FileSuffixEnum.SavedSessions, "*.ssx"},
			{FileSuffixEnum.PatientActionFiles, "*.useraction"}
		};
		/// <summary>
		/// Chooses the pattern category for each location, and several locations share one
		/// category. A location missing here makes GetDefaultSuffix(FileLocationEnum) and
		/// GetFilter(bool, FileLocationEnum[]) throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<FileLocationEnum, FileSuffixEnum> locationToSuffixMap = new Dictionary<FileLocationEnum, FileSuffixEnum>
		{
			{FileLocationEnum.PictureFiles, FileSuffixEnum.Picture},
			{FileLocationEnum.RadiologyFiles, FileSuffixEnum.Picture},
			{FileLocationEnum.LabFiles, FileSuffixEnum.Document},
			{FileLocationEnum.MediaFiles, FileSuffixEnum.Media},
			{FileLocationEnum.ScenarioFiles, FileSuffixEnum.Scenario},
			{FileLocationEnum.ThemeFiles, FileSuffixEnum.Theme},
			{FileLocationEnum.VocalFiles, FileSuffixEnum.Sound},
			{FileLocationEnum.HandlerFiles, FileSuffixEnum.Handler},
			{FileLocationEnum.TrendFiles, FileSuffixEnum.Trend},
			{FileLocationEnum.LearningObjectivesFiles, FileSuffixEnum.Text},
			{FileLocationEnum.EquipmentCheckListFiles, FileSuffixEnum.Text},
			{FileLocationEnum.EventsFiles, FileSuffixEnum.Xml},
			{FileLocationEnum.CustomEventsFiles, FileSuffixEnum.Xml},
			{FileLocationEnum.StandardEventsFiles, FileSuffixEnum.Xml},
			{FileLocationEnum.SoundPresetsFiles, FileSuffixEnum.Xml},
			{FileLocationEnum.MonitorLayoutFiles, FileSuffixEnum.MonitorLayout},
			{FileLocationEnum.CategoryIconFiles, FileSuffixEnum.Icons},
			{FileLocationEnum.Default, FileSuffixEnum.All},
			{FileLocationEnum.Base, FileSuffixEnum.All},
			{FileLocationEnum.Resources, FileSuffixEnum.All},
			{FileLocationEnum.OfflinePackages, FileSuffixEnum.OfflinePackages},
			{FileLocationEnum.PhaseFiles, FileSuffixEnum.Phase},
			{FileLocationEnum.IAProfiles, FileSuffixEnum.IAProfiles},
			{FileLocationEnum.SavedSessions, FileSuffixEnum.SavedSessions},
			{FileLocationEnum.WindowLayout, FileSuffixEnum.WindowLayouts},
			{FileLocationEnum.CtgFiles, FileSuffixEnum.CtgFile},
			{FileLocationEnum.Patients, FileSuffixEnum.PatientActionFiles},
			{FileLocationEnum.EncryptedScenarios, FileSuffixEnum.EncryptedScenario}
		};

		/// <summary>
		/// Returns the whole pattern list, e.g. Picture gives "*.png;*.jpg;*.jpeg;*.bmp;*.gif".
		/// </summary>
		public static string GetSuffices(FileSuffixEnum suffix)
		{
			return suffices[suffix];
		}

		public static string GetDefaultSuffix(FileLocationEnum location, bool removeAsterisk)
		{
			return GetDefaultSuffix(locationToSuffixMap[location], removeAsterisk);
		}

		/// <summary>
		/// Returns the first pattern of the category, optionally without its leading asterisk.
		/// Picture gives "*.png", or ".png" with removeAsterisk. WindowLayouts ("*") gives "" with
		/// removeAsterisk. An empty first element yields "", and a first pattern not starting with
		/// '*' is returned unchanged.
		/// </summary>
		public static string GetDefaultSuffix(FileSuffixEnum suffix, bool removeAsterisk)
		{
			string _s = "";
			string[] _sSplitted = suffices[suffix].Split(';');
			if (_sSplitted != null && _sSplitted[0] != null)
			{
				string _candidate = _sSplitted[0];
				if (_candidate.Length > 0)
				{
					if (removeAsterisk && _candidate[0] == '*')
					{
						_s = _candidate.Substring(1);
					}
					else
					{
						_s = _candidate;
					}
				}
			}
			return _s;
		}

		/// <summary>
		/// Description, then the pattern in parentheses, then the pattern after the bar, so
		/// "Sounds" and "*.wav" become "Sounds (*.wav) |*.wav".
		/// </summary>
		private static readonly string FilterFormat = "{0} ({1}) |{1}";

		// prefixed self-describing name followed by filtering arg
		// ex: GetFilterFromRaw("FileTypes_Sounds", "*.wav")
		public static string GetFilterFromRaw(params string[] args)
		{
			List<string> list = new List<string>();
			string presentationFileName = null;
			// Arguments are read in pairs, description then pattern, and descriptions are used as
			// given, not translated. With an odd count the last description has no pattern and is
			// dropped. A null in a description slot leaves the slot open, so the next argument is
			// taken as the description instead.
			foreach (string arg in args)
			{
				if (null == presentationFileName)
				{
					presentationFileName = arg;
				}
				else
				{
					list.Add(string.Format(FilterFormat, presentationFileName, arg));
					presentationFileName = null;
				}
			}
			// The all-files entry is always added last, described by the translation of
			// "Filter_AllFiles". Even with no arguments there is one filter: "<text> (*.*) |*.*".
			list.Add(string.Format(FilterFormat, TranslatePresentationEnum("Filter", "AllFiles"), suffices[FileSuffixEnum.All]));
			// One pair gives "Sounds (*.wav) |*.wav|<all files text> (*.*) |*.*".
			return string.Join("|", list.ToArray());
		}

		// firstSuffixOnly : true -> use default for location, false -> use allSuffixesForLocation
		// locations of FileLocationEnum type
		public static string GetFilter(bool firstSuffixOnly, params FileLocationEnum[] locations)
		{
			List<string> list = new List<string>();
			foreach (FileLocationEnum location in locations)
			{
				// The description is the translation of "FileLocationEnum_" plus the location
				// name. The pattern is either the first pattern or the full list of the location's
				// category: PictureFiles gives "*.png" or "*.png;*.jpg;*.jpeg;*.bmp;*.gif".
				list.Add(TranslatePresentationEnum("FileLocationEnum", location.ToString()));
				FileSuffixEnum suffix = locationToSuffixMap[location];
				list.Add(firstSuffixOnly ? GetDefaultSuffix(suffix, false) : GetSuffices(suffix));
			}
			return GetFilterFromRaw(list.ToArray());
		}

		// locations of FileSuffixEnum type
		public static string GetFilter(bool firstSuffixOnly, params FileSuffixEnum[] locations)
		{
			List<string> list = new List<string>();
			foreach (FileSuffixEnum location in locations)
			{
				// The translation key uses the "FileLocationEnum_" prefix with the category name,
				// e.g. "FileLocationEnum_Picture".
				list.Add(TranslatePresentationEnum("FileLocationEnum", location.ToString()));
				FileSuffixEnum suffix = location;
				list.Add(firstSuffixOnly ? GetDefaultSuffix(suffix, false) : GetSuffices(suffix));
			}
			return GetFilterFromRaw(list.ToArray());
		}

		public static List<T> GetNames<T>()
		{
			Type type = typeof(T);
			List<T> names = new List<T>();
			// The public static fields of an enum type are its members, so this collects every
			// member in the order reflection returns them. The case-insensitive Enum.Parse throws
			// ArgumentException when T is not an enum.
			FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public);
			foreach (FieldInfo field in fields)
			{
				names.Add((T)Enum.Parse(type, field.Name, true));
			}
			return names;
		}

		public static string TranslatePresentationEnum(string enumName, string enumValue)
		{
			// The key is enumName + "_" + enumValue, looked up for the calling thread's UI
			// culture, so the same call can return different text on threads with different UI
			// cultures.
			return Translator.TranslatePresentation(enumName + "_" + enumValue, Thread.CurrentThread.CurrentUICulture);
		}
	}
}
