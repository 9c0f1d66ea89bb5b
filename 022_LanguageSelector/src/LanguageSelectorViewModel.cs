/*
 * Builds a language settings screen from the registry data of each installed product and writes
 * changed choices back. The constructor reads the supported, default and selected languages for
 * every language subkey. It keeps two separate entry objects per application: one in Entries for
 * the grid to edit, and one in OriginalEntries as the baseline. It also derives the list and the
 * starting value for the combo box that sets every application at once. SelectAllChanged pushes
 * that value into the entries, and OKAction compares each edited entry with its baseline before
 * saving and closing the application.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using UnifiedTools;
using UnifiedTranslation;

namespace LanguageSelector
{
    public class LanguageSelectorViewModel
    {
        private InstallationManager Installation = InstallationManager.Instance;
        /// <summary>
        /// Label shown instead of the culture's own name for en-US in some applications; only
        /// DisplayName changes, so the culture name saved on OK stays en-US.
        /// </summary>
        protected const string EnglishWIthUSDrugs = "English (US drugs)";

        public ObservableCollection<LanguageSelectionManager.LanguageItem> AllSupportedLanguages { get; set; }
        public LanguageSelectionManager.LanguageItem AllSelectedLanguage { get; set; }

        public ObservableCollection<LanguageSelectionManager.LanguageSelectionEntry> Entries { get; set; }
        public ObservableCollection<LanguageSelectionManager.LanguageSelectionEntry> OriginalEntries { get; set; }


        /// <summary>
        /// Starts true so the first SelectAllChanged call only fills entries that have no language;
        /// that call clears it, and every later call also overrides existing selections.
        /// </summary>
        private bool dontSetAdvancedSettingsNow = true;

        public LanguageSelectorViewModel()
        {
            dontSetAdvancedSettingsNow = true;
            Installation.Initialize();

            Entries = new ObservableCollection<LanguageSelectionManager.LanguageSelectionEntry>();
            OriginalEntries = new ObservableCollection<LanguageSelectionManager.LanguageSelectionEntry>();

            List<LanguageSelectionManager.LanguageItem> allLanguagesAndAll = new List<LanguageSelectionManager.LanguageItem>();
            List<LanguageSelectionManager.LanguageItem> allLanguagesWithoutAll = new List<LanguageSelectionManager.LanguageItem>();
            LanguageSelectionManager.LanguageItem selectedLanguage = null;

            // Installations are scanned in enum order; an application id found under several
            // installations is taken from the first one only, because of the duplicate check
            // below.
            foreach (string s in Enum.GetNames(typeof(InstallationManager.InstallationEnum)))
            {
                InstallationProductInfo info = Installation.GetInstallation(s);
                foreach (var name in info.GetProductRegistrySubKeys(@"Languages"))
                {
                    string supportedStrings = info.GetProductRegistryEntry(@"Languages\" + name, "Supported");
                    string defaultString = info.GetProductRegistryEntry(@"Languages\" + name, "Default");
                    string selectedString = info.GetProductRegistryEntry(@"Languages\" + name, "Selected");

                    bool applicationIsAlreadyUpdated = false;
                    foreach (var apps in Entries)
                    {
                        if (apps.ApplicationId == name)
                        {
                            applicationIsAlreadyUpdated = true;
                            break;
                        }
                    }

                    if (!applicationIsAlreadyUpdated)
                    {
                        // This object goes into Entries for the grid; en-US is relabelled here for
                        // the instructor application and for the scenario language.
                        LanguageSelectionManager.LanguageSelectionEntry newEntry = new LanguageSelectionManager.LanguageSelectionEntry(name, supportedStrings, defaultString, selectedString);
                        if (newEntry.ApplicationId == "Instructor Application" ||
                            newEntry.ApplicationId == "Language for new and converted scenarios")
                        {
                            if (newEntry.DefaultLanguage.Culture.Name == "en-US")
                            {
                                newEntry.DefaultLanguage.DisplayName = EnglishWIthUSDrugs;
                            }
                            if (newEntry.SelectedLanguage.Culture.Name == "en-US")
                            {
                                newEntry.SelectedLanguage.DisplayName = EnglishWIthUSDrugs;
                            }
                            foreach (var language in newEntry.SupportedLanguages)
                            {
                                if (language.Culture.Name == "en-US")
                                {
                                    language.DisplayName = EnglishWIthUSDrugs;
                                }
                            }
                        }
                        Entries.Add(newEntry);

                        // A second object built from the same registry strings, so edits in the
                        // grid leave the baseline untouched; here only the instructor application
                        // is relabelled.
                        newEntry = new LanguageSelectionManager.LanguageSelectionEntry(name, supportedStrings, defaultString, selectedString);
                        // The instructor application's languages feed the common list, and its
                        // selection becomes the common choice, replacing one taken earlier from
                        // another application.
                        if (newEntry.ApplicationId == "Instructor Application")
                        {
                            if (newEntry.DefaultLanguage.Culture.Name == "en-US")
                            {
                                newEntry.DefaultLanguage.DisplayName = EnglishWIthUSDrugs;
                            }
                            if (newEntry.SelectedLanguage.Culture.Name == "en-US")
                            {
                                newEntry.SelectedLanguage.DisplayName = EnglishWIthUSDrugs;
                            }
                            foreach (var language in newEntry.SupportedLanguages)
                            {
                                if (language.Culture.Name == "en-US")
                                {
                                    language.DisplayName = EnglishWIthUSDrugs;
                                }
                                allLanguagesWithoutAll.Add(language);
                            }
                            selectedLanguage = newEntry.SelectedLanguage;
                        }

                        // Trend Editor and then Patient Monitor act as fallbacks only while no
                        // common choice exists yet; if Trend Editor is read before the instructor
                        // application, its selection is later replaced but its languages stay in
                        // the list.
                        if (selectedLanguage == null && newEntry.ApplicationId == "Trend Editor")
                        {
                            selectedLanguage = newEntry.SelectedLanguage;
                            foreach (var language in newEntry.SupportedLanguages)
                            {
                                allLanguagesWithoutAll.Add(language);
                            }
                        }

                        if (selectedLanguage == null && newEntry.ApplicationId == "Patient Monitor")
                        {
                            selectedLanguage = newEntry.SelectedLanguage;
                            foreach (var language in newEntry.SupportedLanguages)
                            {
                                allLanguagesWithoutAll.Add(language);
                            }
                        }

                        OriginalEntries.Add(newEntry);

                        foreach (var language in Entries.Last().SupportedLanguages)
                        {
                            if (!allLanguagesAndAll.Contains(language))
                            {
                                allLanguagesAndAll.Add(language);
                            }
                        }
                    }
                }
            }

            // Duplicates are dropped by culture name, keeping the first item met; for example,
            // lists en-US, de-DE and then en-US, de-DE, fr-FR give en-US, de-DE, fr-FR.
            AllSupportedLanguages = new ObservableCollection<LanguageSelectionManager.LanguageItem>();
            AllSupportedLanguages.Clear();
            foreach (var language in allLanguagesWithoutAll)
            {
                bool languageExistsAlready = false;
                foreach (var currentLangauge in AllSupportedLanguages)
                {
                    if (currentLangauge.Culture.Name == language.Culture.Name)
                    {
                        languageExistsAlready = true;
                        break;
                    }
                }
                if (!languageExistsAlready)
                {
                    AllSupportedLanguages.Add(language);
                }
            }
            // Stays null when none of the three applications was found in any installation.
            AllSelectedLanguage = selectedLanguage;

        }

        /// <summary>
        /// Entries showing NoLanguageSelected (compared by reference) get the common item itself.
        /// Once the flag is cleared, other entries get their own supported item with an equal
        /// culture, or their default when they don't support it; e.g. common fr-FR on an entry
        /// offering only en-US and de-DE falls back to its default.
        /// </summary>
        public void SelectAllChanged()
        {
            foreach (var entry in Entries)
            {
                if (entry.SelectedLanguage == LanguageSelectionManager.LanguageItem.NoLanguageSelected)
                {
                    entry.SelectedLanguage = AllSelectedLanguage;
                }
                else
                {
                    if (!dontSetAdvancedSettingsNow)
                    {
                        bool longagueFoundAndSet = false;
                        foreach (var language in entry.SupportedLanguages)
                        {
                            if (language.Culture.Equals(AllSelectedLanguage.Culture))
                            {
                                entry.SelectedLanguage = language;
                                longagueFoundAndSet = true;
                                break;
                            }
                        }

                        if (!longagueFoundAndSet)
                        {
                            entry.SelectedLanguage = entry.DefaultLanguage;
                        }

                    }

                }

            }

            // Cleared after the first pass, so only calls after this one override languages
            // already chosen.
            dontSetAdvancedSettingsNow = false;

        }




        /// <summary>
        /// Created on first read and reused afterward; the cancel command works the same way.
        /// </summary>
        private RelayCommand okCommand;
        public ICommand OKCommand
        {
            get
            {
                if (okCommand == null)
                {
                    okCommand = new RelayCommand((p) => this.OKAction());
                }

                return okCommand;
            }

        }

        /// <summary>
        /// Saves only changed selections: each edited entry is matched to its baseline by
        /// application id, and the two selections are compared with ==. On a difference, the
        /// culture name (e.g. en-US, never the relabelled display name) is written to Selected
        /// under every installation that has that application, not only the one it was read from.
        /// The application then shuts down whether or not anything was written.
        /// </summary>
        public void OKAction()
        {
            foreach (var newEntry in Entries)
            {
                foreach (var originalEntry in OriginalEntries)
                {
                    if (originalEntry.ApplicationId == newEntry.ApplicationId)
                    {
                        if (originalEntry.SelectedLanguage == newEntry.SelectedLanguage)
                        {
                            // nothing changed
                            break;
                        }
                        else
                        {
                            foreach (string s in Enum.GetNames(typeof(InstallationManager.InstallationEnum)))
                            {
                                InstallationProductInfo info = Installation.GetInstallation(s);
                                foreach (var name in info.GetProductRegistrySubKeys(@"Languages"))
                                {
                                    if (name == newEntry.ApplicationId)
                                    {
                                        info.SetProductRegistryEntry(@"Languages\" + name, "Selected", newEntry.SelectedLanguage.Culture.Name);
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }

            App.Current.Shutdown();

        }

        private RelayCommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand((p) => this.CancelAction());
                }

                return cancelCommand;
            }

        }

        /// <summary>
        /// Closes without writing anything to the registry.
        /// </summary>
        public void CancelAction()
        {
            App.Current.Shutdown();
        }


    }
}
