/*
 * Models a patch catalog and its install procedures as XML-serializable data, and decides whether
 * a patch applies to the current machine. PatchProductInfo.IsValid checks its required and handled
 * product lists through SpecificProductVersion.IsValid. That method looks up the installed product
 * in the InstallationManager singleton, compares its version to optional bounds, and verifies
 * listed files under its install path by size and MD5. PatchProductInfo.IsValid also asks the
 * manager whether the patch is blocked for each valid handled product. InstallationProcedure holds
 * a tree of InstallationStep objects whose main installer path can be swapped recursively.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace UnifiedTools_CS
{
    public class PatchProductContainer
    {
        public List<PatchProductInfo> Patches = new List<PatchProductInfo>();
    }

    public class PatchProductInfo
    {
        /// <summary>
        /// These numeric IDs are stored in PatchID as an int; NewProduct (-1) marks entries that
        /// IsValid rejects by default, and None (0) skips the blocking check.
        /// </summary>
        public enum PatchEnum
        {
            NewProduct = -1,
            None = 0,
            VCA = 1,
            MU = 2,
            ELO_1_0 = 3,
            ELO_1_1 = 4,
            VCA_5_2 = 5,
            VCA_5_3 = 6,
            VOC_5_4 = 7,
            LSH_5_4 = 8,
            Win10_5_4 = 9,
            SV_5_4 = 10,
            AdHoc_5_4 = 11,
            // PatchIDs need to be distinct. Please try resolving conflicts when adding new IDs.
        }

		public string PatchName { get; set; }
        public string PatchDescription { get; set; }
        public string DownloadURL { get; set; }
        public string Version { get; set; }
        public string PreDownloadText { get; set; }
        public string PreInstallText { get; set; }
        public string PostInstallText { get; set; }
        public PostInstallActionEnum PostInstallAction { get; set; }
        public string PostInstallScript { get; set; }
        public string IconName { get; set; }
        public InstallationProcedure InstallationProcedure { get; set; }

        public int PatchID { get; set; }
        public List<SpecificProductVersion> RequiredProducts { get; set; }
        public List<SpecificProductVersion> HandledProducts { get; set; }

        [XmlIgnore]
        private bool _checkedAccess = false;
        [XmlIgnore]
        private bool _canAccess = false;

		/// <summary>
		/// Returns true only if every required product validates, at least one handled product
		/// validates, and, when PatchID is not None, not every valid handled product has this patch
		/// blocked by InstallationManager. A null or empty product list passes its check.
		/// </summary>
		public bool IsValid( bool refuseIfProduct = true, bool refuseIfCannotDownload = true )
		{
			if ( refuseIfProduct && PatchID == (int)PatchEnum.NewProduct )
				return false;

            if (RequiredProducts != null && RequiredProducts.Count > 0)
            {
                foreach (SpecificProductVersion prod in RequiredProducts)
                {
                    if (!prod.IsValid())
                    {
                        return false;
                    }
                }
            }

            if (HandledProducts != null && HandledProducts.Count > 0)
            {
                bool valid = false;
                foreach (SpecificProductVersion prod in HandledProducts)
                {
                    if (prod.IsValid())
                    {
                        valid = true;
                        break;
                    }
                }

                if (!valid)
                {
                    return false;
                }
            }

            // Example: three handled products, two installed and valid and both blocked, gives
            // valid 2 and blocked 2, so the patch is rejected; one unblocked valid product is
            // enough to keep it. At this point valid is at least one because of the check above.
            if (HandledProducts != null && HandledProducts.Count > 0 && PatchID != (int)PatchEnum.None)
            {
                int valid = 0;
                int blocked = 0;
                foreach (SpecificProductVersion prod in HandledProducts)
                {
                    if (prod.IsValid())
                    {
                        valid++;
                        // The int PatchID is cast back to PatchEnum for the lookup; C# allows the
                        // cast even when the number has no enum member.
                        if (UnifiedTools.InstallationManager.Instance.IsPatchBlocked(prod.Product, (UnifiedTools_CS.PatchProductInfo.PatchEnum)PatchID))
                        {
                            blocked++;
                        }
                    }
                }

                if (blocked == valid)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Defaults to None, so an instance created without an ID skips the blocking check instead
        /// of being refused as NewProduct.
        /// </summary>
        public PatchProductInfo()
        {
			PatchID = (int)PatchEnum.None;
        }

        /// <summary>
        /// Stores the given lists themselves rather than copies, so later changes to them are seen
        /// by IsValid.
        /// </summary>
        public PatchProductInfo( string aName, string aURL, List<SpecificProductVersion> aRequiredProducts, List<SpecificProductVersion> aHandledProducts, PatchEnum aPatchID = PatchEnum.None, string aIconName = "", string aVersion = "")
		{
            Version = aVersion;
            IconName = aIconName;
			PatchID = (int)aPatchID;
			PatchName = aName;
			DownloadURL = aURL;
            RequiredProducts = aRequiredProducts;
            HandledProducts = aHandledProducts;
        }

    }

	public class InstallationProcedure
	{
		public string InstallingProduct { get; set; }

		public string Title { get; set; }
		public string Icon { get; set; }
		public string FolderPath { get; set; }
		public List<InstallationStep> Steps { get; set; }

		public InstallationProcedure()
		{
		}
	}

	public class InstallationStep
	{
		// Step related properties
		public string Title { get; set; }
		public string Executable { get; set; }
		public string WorkingPath { get; set; }
		public string Arguments { get; set; }
		public int ProgressWeight { get; set; }
		public int? EstimatedTimeMinutes { get; set; }
		public bool HideProgress { get; set; }

		public InstallationStepCategory Category { get; set; }
		public InstallationCondition Condition { get; set; }
		public InstallationDialog Dialog { get; set; }

		public string Action { get; set; }
		
		/// <summary>
		/// Nested steps make each step a tree, which ReplaceMainInstaller walks depth first.
		/// </summary>
		public List<InstallationStep> Steps { get; set; }

		/// <summary>
		/// Sets Executable to the quoted targetFile on this step and on every descendant whose
		/// Category is MainInstaller; other steps keep their executable. Example: a targetFile of
		/// C:\My Files\setup.exe is stored wrapped in double quotes, so the path with a space stays
		/// one token.
		/// </summary>
		public void ReplaceMainInstaller( string targetFile )
		{
			if (Category == InstallationStepCategory.MainInstaller)
			{
				Executable = "\"" + targetFile + "\"";
			}

			if (Steps != null)
			{
				foreach (InstallationStep step in Steps)
				{
					step.ReplaceMainInstaller(targetFile);
				}
			}
		}
	}

	public class InstallationDialog
	{
		// Dialog related properties
		public string Title { get; set; }
		public string Text { get; set; }
		public string Icon { get; set; }

		public List<InstallationDialogButton> Buttons { get; set; }

		public InstallationDialog()
        {
        }
	}

	/// <summary>
	/// Names each list element Button when XmlSerializer writes or reads the Buttons list.
	/// </summary>
	[XmlType("Button")]
	public class InstallationDialogButton
	{
		// Action related properties
		public string Text { get; set; }
		public string Action { get; set; }
	}

	public class InstallationCondition
	{
		/// <summary>
		/// EQUAL is the default, so a condition that never sets Operator compares by equality.
		/// </summary>
		public InstallationCondition()
		{
			this.Operator = InstallationConditionOperatorEnum.EQUAL;
		}

		// Condition related properties (step or detection)
		public string Script { get; set; }
		public string Action { get; set; }

		public string Value { get; set; }
		public InstallationConditionOperatorEnum Operator { get; set; }
	}

	public class SpecificRegistry
	{
		// Description
		public string Key { get; set; }
        public string ValueName { get; set; }
        public string DefaultValue { get; set; }

		// Results
		public string Value { get; set; }

		public bool IsValid()
		{
			try
			{
				return false;
			}
			catch
			{
				return false;
			}
		}
	}

	public class SpecificFile
	{
		// Description
		public string Path { get; set; }
		public string MD5 { get; set; }
		public long Bytes { get; set; }

		// Results
		public bool MissingFile { get; set; }

		public SpecificFile()
		{
            MissingFile = false;
        }

        public SpecificFile( string aPath, long aBytes, string aMD5 )
		{
			Path = aPath;
			MD5 = aMD5;
			Bytes = aBytes;
		}

		/// <summary>
		/// Resolves Path against basePath, then checks existence, then byte length, then MD5; a
		/// size mismatch returns before any hashing. A missing file passes only when MissingFile is
		/// true.
		/// </summary>
		public bool IsValid( string basePath )
		{
			// Path.Combine returns Path alone when it is rooted, so absolute entries ignore
			// basePath.
			string absPath = System.IO.Path.Combine(basePath, Path);
			if (!File.Exists(absPath))
			{
                if (MissingFile)
                {
                    return true;
                }
				return false;
			}


			// Check to make sure the file size is the same
			var info = new FileInfo(absPath);
			if (info.Length != Bytes)
			{
				return false;
			}

			// Check MD5
			String hash = "";
			// Builds the hash as lowercase two-digit hex, 32 characters for MD5's 16 bytes; the
			// comparison below is case sensitive, so stored MD5 values must be lowercase hex too.
			using ( System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create() )
			{
				using ( var stream = File.OpenRead(absPath) )
				{
					var barray = md5.ComputeHash(stream);
					var sb = new StringBuilder(barray.Length*2);
					foreach ( byte b in barray )
					{
						sb.AppendFormat("{0:x2}", b);
					}
					hash = sb.ToString();
				}
			}

			if ( !hash.Equals(MD5) )
			{
				return false;
			}

			return true;
		}
	}

	// Product validity checker
	public class SpecificProductVersion
	{

		// Description
		public UnifiedTools.InstallationManager.InstallationEnum Product { get; set; }
		public string MinVersion { get; set; } // 5.2.61.30110, no min bound if empty
		public string MaxVersion { get; set; } // 5.2.61.30110, no max bound if empty
		public List<SpecificFile> RequiredFiles { get; set; } // Necessary for patching
		public List<SpecificRegistry> RequiredRegistry { get; set; } // Necessary for patching

		public SpecificProductVersion()
		{
		}

		public SpecificProductVersion( UnifiedTools.InstallationManager.InstallationEnum aProd, string aMinVersion, string aMaxVersion, List<SpecificFile> aRequiredFiles, List<SpecificRegistry> aRequiredRegistry )
		{
			Product = aProd;
			MinVersion = aMinVersion;
			MaxVersion = aMaxVersion;
			RequiredFiles = aRequiredFiles;
            RequiredRegistry = aRequiredRegistry;
		}

        // Is it installed & correct version, etc
		public bool IsValid()
		{
            // Each check returns false at the first failure, in order: installed, version bounds,
            // files, then registry entries. Versions are parsed with System.Version, so
            // 5.2.61.30110 against a MinVersion of 5.3 fails because minor 2 is less than 3, and a
            // string that cannot be parsed throws instead of returning false.
            UnifiedTools.InstallationProductInfo prod = UnifiedTools.InstallationManager.Instance.GetInstallation(Product);

            // Wrong or not installed
            if (!prod.Installed)
            {
                return false;
            }

            // Minimum required
            if (!string.IsNullOrEmpty(MinVersion) && new System.Version(prod.Version) < new System.Version(MinVersion))
            {
                return false;
            }

            // Maximum allowed even if newer
            if (!string.IsNullOrEmpty(MaxVersion) && new System.Version(prod.Version) > new System.Version(MaxVersion))
            {
                return false;
            }

            // Check all necessary files
            if (RequiredFiles != null)
            {
                foreach (SpecificFile file in RequiredFiles)
                {
                    // Required files are located relative to the product's install path, not the
                    // working directory.
                    if (!file.IsValid(prod.InstallPath))
                    {
                        return false;
                    }
                }
            }

            // Check all necessary registry entries
            if (RequiredRegistry != null)
            {
                foreach (SpecificRegistry reg in RequiredRegistry)
                {
                    if (!reg.IsValid())
                    {
                        return false;
                    }
                }
            }
			
            return true;
		}
	}
}
