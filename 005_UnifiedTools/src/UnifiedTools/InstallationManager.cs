/*
 * Keeps a catalogue of installable products, each described by an InstallationProductInfo built
 * from Windows registry key paths, and records patch state in each product's registry area. One
 * shared instance is created during type initialization, and its constructor fills the catalogue
 * through Initialize, so lookups work as soon as Instance is read. The patch methods all build
 * paths of the form "Patches\<current Version>\<patch number>" and keep Name, Installed and Block
 * values there. SetPatchAdded and SetPatchBlocked write these values, and IsPatchBlocked and
 * GetPatches read them back. GetRunningInstallation matches the running program's folder against
 * installed products' paths.
 */
using System;
using System.Collections.Generic;
using UnifiedTools_CS;

namespace UnifiedTools
{
	public class InstallationManager
	{
		/// <summary>
		/// These registry path prefixes are joined with product names in Initialize. They must stay
		/// declared before instance: static initializers run in textual order, so moving instance
		/// above them would run Initialize while they are still null. They are mutable and read
		/// only when Initialize runs, so a change reaches entries only after Initialize is called
		/// again.
		/// </summary>
		public static string UINSTALL_REG_BASE_KEY = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
		public static string REG_BASE_KEY = "HKEY_LOCAL_MACHINE\\Software\\Zalrevel Medical\\";
		public static string TELBETRA_REG_BASE_KEY = "HKEY_LOCAL_MACHINE\\Software\\TelbeTra\\";

		/// <summary>
		/// Created during type initialization, after the key prefixes, and shared through Instance.
		/// Instances built with the public constructor get their own separate catalogue.
		/// </summary>
		protected static InstallationManager instance = new InstallationManager();
		public static InstallationManager Instance
		{
			get
			{
				return InstallationManager.instance;
			}
		}

		/// <summary>
		/// Initialize registers every member, None included, so GetInstallation(InstallationEnum)
		/// finds an entry for each defined value.
		/// </summary>
		public enum InstallationEnum
		{
			None,
			InstructorApplication,
			LicenseManager,
			SimDesigner,
			PatientMonitor,
			NetConfigTool,
			ConnectionService,
			LanguageSelector,
			ManikinUpdate,
			Documentation,
			SimViewer,
			LLEAPHome,
			SonoSim,
			ACLS_RQI,
			BLS_RQI,
			AlsIA,
			SimMan,
			SimBaby,
			SimMom,
			SimNewB,
			SimMan3G,
			ResusciAnne,
			SimJunior,
			VitalSim,
			PCSkillRep,
			ZalrevelNetworkRunner,
			SctlRoot,
			UnitedStatesManikin_NoUserData,
			SimMan3G_NoGui
		}

		/// <summary>
		/// The catalogue keyed by product, rebuilt in full by Initialize.
		/// </summary>
		protected Dictionary<InstallationEnum, InstallationProductInfo> installations;

		/// <summary>
		/// Product groupings as per-instance public lists, so each instance starts with its own
		/// copies.
		/// </summary>
		public List<InstallationEnum> UnifiedProducts = new List<InstallationEnum>() 
			{
				InstallationEnum.InstructorApplication,
				InstallationEnum.LicenseManager,
				InstallationEnum.SimDesigner,
				InstallationEnum.PatientMonitor,
				InstallationEnum.NetConfigTool,
				InstallationEnum.ConnectionService,
				InstallationEnum.LanguageSelector,
				InstallationEnum.ManikinUpdate,
				InstallationEnum.SimViewer,
				InstallationEnum.LLEAPHome
			};


		/// <summary>
		/// The same ten entries as UnifiedProducts, with one more member added at the end.
		/// </summary>
		public List<InstallationEnum> AutoUpdateProducts = new List<InstallationEnum>() 
			{
				InstallationEnum.InstructorApplication,
				InstallationEnum.LicenseManager,
				InstallationEnum.SimDesigner,
				InstallationEnum.PatientMonitor,
				InstallationEnum.NetConfigTool,
				InstallationEnum.ConnectionService,
				InstallationEnum.LanguageSelector,
				InstallationEnum.ManikinUpdate,
				InstallationEnum.SimViewer,
				InstallationEnum.LLEAPHome,
				InstallationEnum.SonoSim
			};

		/// <summary>
		/// Ten members, none of which appears in UnifiedProducts.
		/// </summary>
		public List<InstallationEnum> LegacyProducts = new List<InstallationEnum>() 
			{
				InstallationEnum.AlsIA,
				InstallationEnum.ResusciAnne,
				InstallationEnum.SimBaby,
				InstallationEnum.SimJunior,
				InstallationEnum.SimMan,
				InstallationEnum.SimMan3G,
				InstallationEnum.SimMom,
				InstallationEnum.SimNewB,
				InstallationEnum.VitalSim,
				InstallationEnum.PCSkillRep,
			};

		/// <summary>
		/// The dictionary must exist before Initialize, which clears it and fills it.
		/// </summary>
		public InstallationManager()
		{
			installations = new Dictionary<InstallationEnum, InstallationProductInfo>();
			Initialize();
		}

		/// <summary>
		/// Clears the catalogue and adds one entry per InstallationEnum member. A repeated call
		/// replaces every entry object, so entries obtained earlier are no longer the ones
		/// GetInstallation returns, and the entries pick up the current values of the key prefix
		/// fields.
		/// </summary>
		public void Initialize()
		{
			installations.Clear();

			// This entry has no registry paths at all, and its Installed flag is set here rather
			// than derived from a key.
			InstallationProductInfo none = new UpdaterBasedInstallationProductInfo("None", null, null, null, null, null, null, null);
			none.Installed = true;
			installations[InstallationEnum.None] = none;

			// The string arguments are whole registry paths built from the prefix fields,
			// interleaved with value names such as "DisplayVersion", "VersionNr",
			// "UninstallString", "Path" or "InstallLocation". How they are read is up to
			// UpdaterBasedInstallationProductInfo. The seventh argument lists other catalogue
			// members (nine here), and most entries pass null for it.
			installations[InstallationEnum.InstructorApplication] = new UpdaterBasedInstallationProductInfo(
				"LLEAP",
				REG_BASE_KEY + "Zalrevel Instructor Application",
				UINSTALL_REG_BASE_KEY + "Zalrevel Instructor Application",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel Instructor Application",
				"UninstallString",
				new List<InstallationEnum>()
					{
						InstallationEnum.PatientMonitor,
						InstallationEnum.SimDesigner,
						InstallationEnum.Documentation,
						InstallationEnum.LanguageSelector,
						InstallationEnum.LicenseManager,
						InstallationEnum.LLEAPHome,
						InstallationEnum.ManikinUpdate,
						InstallationEnum.NetConfigTool,
						InstallationEnum.SimViewer
					},
				null);

			installations[InstallationEnum.PatientMonitor] = new UpdaterBasedInstallationProductInfo(
				"Patient Monitor",
				REG_BASE_KEY + "Zalrevel Patient Monitor Application",
				UINSTALL_REG_BASE_KEY + "Zalrevel Patient Monitor Application",
				"VersionNr",
				UINSTALL_REG_BASE_KEY + "Zalrevel Patient Monitor Application",
				"UninstallString",
				new List<InstallationEnum>()
					{
						InstallationEnum.Documentation,
						InstallationEnum.LanguageSelector,
						InstallationEnum.LicenseManager,
						InstallationEnum.LLEAPHome,
						InstallationEnum.ManikinUpdate,
						InstallationEnum.NetConfigTool,
					},
				null);

			installations[InstallationEnum.LicenseManager] = new UpdaterBasedInstallationProductInfo(
				"License Manager",
				REG_BASE_KEY + "Zalrevel License Manager",
				UINSTALL_REG_BASE_KEY + "Zalrevel License Manager",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel License Manager",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.SimDesigner] = new UpdaterBasedInstallationProductInfo(
				"SimDesigner",
				REG_BASE_KEY + "SimDesigner",
				UINSTALL_REG_BASE_KEY + "Zalrevel SimDesigner",
				"VersionNr",
				UINSTALL_REG_BASE_KEY + "Zalrevel SimDesigner",
				"UninstallString",
				new List<InstallationEnum>()
					{
						InstallationEnum.Documentation,
						InstallationEnum.LanguageSelector
					},
				null);

			installations[InstallationEnum.ConnectionService] = new UpdaterBasedInstallationProductInfo(
				"Connection Service",
				REG_BASE_KEY + "Zalrevel Connection Service",
				UINSTALL_REG_BASE_KEY + "Zalrevel Connection Service",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel Connection Service",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.NetConfigTool] = new UpdaterBasedInstallationProductInfo(
				"Network Configuration",
				REG_BASE_KEY + "Zalrevel 3G Network Configuration",
				UINSTALL_REG_BASE_KEY + "Zalrevel 3G Network Configuration",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel 3G Network Configuration",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.LanguageSelector] = new UpdaterBasedInstallationProductInfo(
				"Language Selector",
				REG_BASE_KEY + "Zalrevel Language Selector",
				UINSTALL_REG_BASE_KEY + "Zalrevel Language Selector",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel Language Selector",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.ManikinUpdate] = new UpdaterBasedInstallationProductInfo(
				"Simulator Firmware & Network Wizard",
				REG_BASE_KEY + "Zalrevel Manikin Update",
				UINSTALL_REG_BASE_KEY + "Zalrevel Manikin Update",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel Manikin Update",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.Documentation] = new UpdaterBasedInstallationProductInfo(
				"Documentation Viewer",
				REG_BASE_KEY + "Zalrevel Documentation Viewer",
				UINSTALL_REG_BASE_KEY + "Zalrevel Documentation Viewer",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "Zalrevel Documentation Viewer",
				"UninstallString",
				null,
				null);

			// Unlike most entries, the third argument puts a "#DisplayName:...#" marker in front
			// of the uninstall prefix, which is passed through as text. The product key and the
			// "InstallPath" key use the third prefix field.
			installations[InstallationEnum.SimViewer] = new UpdaterBasedInstallationProductInfo(
				"Session Viewer",
				TELBETRA_REG_BASE_KEY + "SimViewer",
				"#DisplayName:Session Viewer#" + UINSTALL_REG_BASE_KEY,
				"DisplayVersion",
				TELBETRA_REG_BASE_KEY + "SimViewer",
				"InstallPath",
				null,
				null);

			installations[InstallationEnum.SimMan3G] = new UpdaterBasedInstallationProductInfo(
				"SimMan3G",
				REG_BASE_KEY + "SimMan 3G",
				UINSTALL_REG_BASE_KEY + "SimMan 3G",
				"VersionNr",
				REG_BASE_KEY + "SimMan 3G",
				"Path",
				null,
				null);

			installations[InstallationEnum.AlsIA] = new UpdaterBasedInstallationProductInfo(
				"ALS",
				REG_BASE_KEY + "ALS Simulator Instructor Application",
				UINSTALL_REG_BASE_KEY + "ALS Simulator Instructor Application",
				"DisplayVersion",
				REG_BASE_KEY + "ALS Simulator Instructor Application",
				"Path",
				null,
				null);

			installations[InstallationEnum.SimMan] = new UpdaterBasedInstallationProductInfo(
				"SimMan",
				REG_BASE_KEY + "SimMan",
				UINSTALL_REG_BASE_KEY + "{F88D3E05-D7F3-4B20-A8AC-98888ECAA273}",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "{F88D3E05-D7F3-4B20-A8AC-98888ECAA273}",
				"InstallLocation",
				null,
				null);

			installations[InstallationEnum.SimBaby] = new UpdaterBasedInstallationProductInfo(
				"SimBaby",
				REG_BASE_KEY + "SimBaby",
				UINSTALL_REG_BASE_KEY + "{4CEE14CD-065F-4574-95CF-11808EA86242}",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "{4CEE14CD-065F-4574-95CF-11808EA86242}",
				"InstallLocation",
				null,
				null);

			installations[InstallationEnum.SimMom] = new UpdaterBasedInstallationProductInfo(
				"SimMom",
				REG_BASE_KEY + "SimMom Instructor Application",
				UINSTALL_REG_BASE_KEY + "SimMom Instructor Application",
				"DisplayVersion",
				REG_BASE_KEY + "SimMom Instructor Application",
				"Path",
				null,
				null);

			installations[InstallationEnum.SimNewB] = new UpdaterBasedInstallationProductInfo(
				"SimNewB",
				REG_BASE_KEY + "SimNewB",
				UINSTALL_REG_BASE_KEY + "{29EC74CE-2440-488F-B409-6EDD6D6C72E0}",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "{29EC74CE-2440-488F-B409-6EDD6D6C72E0}",
				"InstallLocation",
				null,
				null);

			// Here both leading paths are the same GUID-named uninstall key, the fifth argument is
			// an "@"-prefixed relative path instead of a full key path, and the value name after
			// it is null.
			installations[InstallationEnum.ResusciAnne] = new UpdaterBasedInstallationProductInfo(
				"Resusci Anne SkillReporter",
				UINSTALL_REG_BASE_KEY + "{E6BAC99B-AC96-434E-994A-97FF90FF6C8D}",
				UINSTALL_REG_BASE_KEY + "{E6BAC99B-AC96-434E-994A-97FF90FF6C8D}",
				"DisplayVersion",
				"@Zalrevel Medical\\Resusci Anne Wireless SkillReporter",
				null,
				null,
				null);

			installations[InstallationEnum.SimJunior] = new UpdaterBasedInstallationProductInfo(
				"SimJunior",
				REG_BASE_KEY + "SimJunior Instructor Application",
				UINSTALL_REG_BASE_KEY + "SimJunior Instructor Application",
				"DisplayVersion",
				REG_BASE_KEY + "SimJunior Instructor Application",
				"Path",
				null,
				null);

			installations[InstallationEnum.VitalSim] = new UpdaterBasedInstallationProductInfo(
				"VitalSim",
				REG_BASE_KEY + "VitalSim",
				UINSTALL_REG_BASE_KEY + "VitalSim",
				"DisplayVersion",
				REG_BASE_KEY + "VitalSim",
				"Path",
				null,
				null);

			installations[InstallationEnum.LLEAPHome] = new UpdaterBasedInstallationProductInfo(
				"Zalrevel Simulation Home",
				REG_BASE_KEY + "Zalrevel Simulation Home",
				UINSTALL_REG_BASE_KEY + "Zalrevel Simulation Home",
				"DisplayVersion",
				REG_BASE_KEY + "Zalrevel Simulation Home",
				"Path",
				null,
				null);

			installations[InstallationEnum.PCSkillRep] = new UpdaterBasedInstallationProductInfo(
				"Zalrevel PC Skillreporting System",
				UINSTALL_REG_BASE_KEY + "{F66F06C8-A3BB-4C1D-A4DF-D5B7F0FFDD23}",
				UINSTALL_REG_BASE_KEY + "{F66F06C8-A3BB-4C1D-A4DF-D5B7F0FFDD23}",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "{F66F06C8-A3BB-4C1D-A4DF-D5B7F0FFDD23}",
				"InstallLocation",
				null,
				null);

			installations[InstallationEnum.ZalrevelNetworkRunner] = new UpdaterBasedInstallationProductInfo(
				"Network Runner",
				REG_BASE_KEY + "Zalrevel Network Runner",
				UINSTALL_REG_BASE_KEY + "Zalrevel Network Runner",
				"DisplayVersion",
				REG_BASE_KEY + "Zalrevel Network Runner",
				"Path",
				null,
				null);

			installations[InstallationEnum.SctlRoot] = new UpdaterBasedInstallationProductInfo(
				"SCTL",
				REG_BASE_KEY + "SCTL",
				UINSTALL_REG_BASE_KEY + "SCTL",
				"DisplayVersion",
				REG_BASE_KEY + "SCTL",
				"Path",
				null,
				null);

			installations[InstallationEnum.UnitedStatesManikin_NoUserData] = new UpdaterBasedInstallationProductInfo(
				"United States Manikin",
				REG_BASE_KEY + "United States Manikin",
				UINSTALL_REG_BASE_KEY + "United States Manikin",
				"DisplayVersion",
				REG_BASE_KEY + "United States Manikin",
				"Path",
				null,
				null);

			installations[InstallationEnum.SimMan3G_NoGui] = new UpdaterBasedInstallationProductInfo(
				"SimMan 3G (no user interface)",
				REG_BASE_KEY + "SimMan 3G NoGui",
				UINSTALL_REG_BASE_KEY + "SimMan 3G NoGui",
				"VersionNr",
				REG_BASE_KEY + "SimMan 3G NoGui",
				"Path",
				null,
				null);

			// This entry is a different InstallationProductInfo subclass and is built with no
			// arguments.
			installations[InstallationEnum.SonoSim] = new SonoSimInstallationProductInfo();

			installations[InstallationEnum.ACLS_RQI] = new UpdaterBasedInstallationProductInfo(
				"ACLS RQI",
				UINSTALL_REG_BASE_KEY + "ACLS 2010 RQI Skills Test Scorm",
				UINSTALL_REG_BASE_KEY + "ACLS 2010 RQI Skills Test Scorm",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "ACLS 2010 RQI Skills Test Scorm",
				"UninstallString",
				null,
				null);

			installations[InstallationEnum.BLS_RQI] = new UpdaterBasedInstallationProductInfo(
				"BLS RQI",
				UINSTALL_REG_BASE_KEY + "BLS 2010 RQI Skills Test Scorm",
				UINSTALL_REG_BASE_KEY + "BLS 2010 RQI Skills Test Scorm",
				"DisplayVersion",
				UINSTALL_REG_BASE_KEY + "BLS 2010 RQI Skills Test Scorm",
				"UninstallString",
				null,
				null);
		}

		public PatchProductContainer LoadPatchesFromString(string xmlData)
		{
			// Deserializes a PatchProductContainer from the UTF-8 bytes of the string. Malformed
			// XML makes Deserialize throw InvalidOperationException, and a null string throws
			// ArgumentNullException from GetBytes.
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PatchProductContainer));
			return serializer.Deserialize(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlData))) as PatchProductContainer;
		}

	
		/// <summary>
		/// A patch counts as blocked when the Block value under its own key contains a '1' at any
		/// position. Each position is written by SetPatchBlocked for a different blocking patch, so
		/// a single remaining '1' keeps it blocked. A null read means not blocked. For example,
		/// Block "--1" (set for patch 3) gives true, and "--0" gives false.
		/// </summary>
		public bool IsPatchBlocked(InstallationEnum product, PatchProductInfo.PatchEnum patchEnum)
		{
			InstallationProductInfo installationProductInfo = GetInstallation(product);

			// The path includes the product's current Version, so state recorded under another
			// version is not consulted.
			string blocked = installationProductInfo.GetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + ((int)patchEnum), "Block");
			if( blocked == null )
			{
				return false;
			}
			if( blocked.Contains( "1" ) )
			{
				return true;
			}
			return false;
		}

		public List<string> GetPatches(InstallationEnum product)
		{
			InstallationProductInfo installationProductInfo = GetInstallation(product);

			List<string> patches = new List<string>();
			// Any exception during the enumeration or the reads is swallowed, and the names
			// gathered so far are returned, possibly none.
			try
			{
				// Lists the Name of every patch subkey under the current version that has an
				// Installed value. Keys written only by SetPatchBlocked hold Name and Block but no
				// Installed value, so they are skipped.
				foreach (string registrySubKey in installationProductInfo.GetProductRegistrySubKeys("Patches\\" + installationProductInfo.Version)) 
				{
					if (installationProductInfo.GetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + registrySubKey,"Installed") != null) 
					{
						patches.Add(installationProductInfo.GetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + registrySubKey, "Name"));
					}
				}
			}
			catch { }
			return patches;
		}

		public void SetPatchRemoved(InstallationEnum product, PatchProductInfo.PatchEnum patch)
		{
			InstallationProductInfo installationProductInfo = GetInstallation(product);

			// Targets the same "Patches\<Version>\<number>" key that holds the patch's Name,
			// Installed and Block values.
			installationProductInfo.RemoveProductRegistryKey("Patches\\" + installationProductInfo.Version + "\\" + ((int)patch));
		}

		public void SetPatchAdded(InstallationEnum product, PatchProductInfo.PatchEnum patch)
		{
			InstallationProductInfo installationProductInfo = GetInstallation(product);

			// Name is the enum member name and Installed is "1". Readers only test that Installed
			// is present, not its value.
			installationProductInfo.SetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + ((int)patch), "Name", patch.ToString());
			installationProductInfo.SetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + ((int)patch), "Installed", "1");
		}

		/// <summary>
		/// Writes this patch's flag into the Block string of each patch in blockedPatches. The
		/// character at index (patch number - 1) becomes '1' to block or '0' to lift the block, and
		/// the other characters are kept. Example: patch 3 blocking patch 5 with no earlier value
		/// turns "" into "---" and then "--1" under patch 5's key, which IsPatchBlocked then
		/// reports as blocked.
		/// </summary>
		public void SetPatchBlocked(InstallationEnum product, PatchProductInfo.PatchEnum patch, List<PatchProductInfo.PatchEnum> blockedPatches, bool blocked)
		{
			InstallationProductInfo installationProductInfo = GetInstallation(product);

			foreach(var patchOtherEnum in blockedPatches)
			{
				int otherPatchInt = (int)patchOtherEnum;

				string currentCharacter = installationProductInfo.GetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + otherPatchInt, "Block");
				if(currentCharacter == null)
				{
					currentCharacter = "";
				}
				// Pads with '-' up to the patch number so the index written below exists. Padded
				// positions are neither '1' nor '0', so they never count as a block.
				while (currentCharacter.Length < (int)patch)
				{
					currentCharacter += "-";
				}

				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(currentCharacter);
				stringBuilder[((int)patch) - 1] = blocked ? '1' : '0';
				currentCharacter = stringBuilder.ToString();

				installationProductInfo.SetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + otherPatchInt, "Block", currentCharacter);
				// Name is also written so the key carries its patch's name, but no Installed value
				// is set, which keeps GetPatches from listing it.
				installationProductInfo.SetProductRegistryEntry("Patches\\" + installationProductInfo.Version + "\\" + otherPatchInt, "Name", ((PatchProductInfo.PatchEnum)otherPatchInt).ToString());
			}
		}

		public InstallationProductInfo GetInstallation(string installationEnumString)
		{
			// Case-insensitive parse, and an unknown name throws ArgumentException. A numeric
			// string also parses even when it matches no defined member, and it then fails the
			// dictionary lookup.
			InstallationEnum installationEnum = (InstallationEnum)Enum.Parse(typeof(InstallationEnum), installationEnumString, true);
			return GetInstallation(installationEnum);
		}

		public InstallationProductInfo GetInstallation(InstallationEnum installationEnum)
		{
			// The indexer throws KeyNotFoundException for a missing key. Initialize registers
			// every defined member, so only undefined numeric values fail here.
			return installations[installationEnum];
		}

		/// <summary>
		/// The installed product whose install folder holds the running program, or null when none
		/// does.
		/// </summary>
		public InstallationProductInfo GetRunningInstallation()
		{
			// The folder of the entry assembly's file is compared, ignoring case, as a prefix
			// against each installed product's full install path.
			string running = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
			// Returns the first match found while enumerating the dictionary. Entries that are not
			// installed or have an empty InstallPath are skipped.
			foreach (InstallationProductInfo installation in installations.Values)
			{
				if (installation.Installed && !String.IsNullOrEmpty(installation.InstallPath)
					&& running.StartsWith(System.IO.Path.GetFullPath(installation.InstallPath), StringComparison.OrdinalIgnoreCase))
				{
					return installation;
				}
			}
			return null;
		}
	}
}
