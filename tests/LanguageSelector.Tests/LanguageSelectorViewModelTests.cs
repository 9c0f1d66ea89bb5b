using System;
using System.Globalization;
using System.Linq;
using LanguageSelector;
using Microsoft.Win32;
using UnifiedTools;
using UnifiedTranslation;
using Xunit;
using Item = UnifiedTranslation.LanguageSelectionManager.LanguageItem;

// The view model reads the Languages keys of every installation. The tests write such keys for two
// products and delete them afterwards; Mono stores key names in lower case. OK and Cancel end the
// WPF application, which does not run under Mono, so OK's write is tested in UnifiedTools.Tests
// (SetProductRegistryEntry) and here only the comparison it makes.
public class LanguageSelectorViewModelTests : IDisposable
{
    private static readonly string[] Products = { "Zalrevel Instructor Application", "Zalrevel Patient Monitor Application" };

    private static void Languages(string product, string application, string supported, string selected)
    {
        string key = InstallationManager.REG_BASE_KEY + product + @"\Languages\" + application;
        Registry.SetValue(key, "Supported", supported);
        Registry.SetValue(key, "Default", "en-US");
        Registry.SetValue(key, "Selected", selected);
    }

    public LanguageSelectorViewModelTests()
    {
        Languages(Products[0], "Instructor Application", "en-US;nb-NO;de-DE", "nb-NO");
        Languages(Products[0], "Drug Aliases", "en-US;nb-NO", "");
        Languages(Products[1], "Patient Monitor", "en-US;fr-FR", "en-US");
        Languages(Products[1], "Drug Aliases", "en-US;nb-NO", "");
    }

    public void Dispose()
    {
        foreach (string product in Products)
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Zalrevel Medical\" + product + @"\Languages", false);
    }

    [Fact]
    public void EveryApplicationIsARowAndTheAllApplicationsChoiceSetsThem()
    {
        var viewModel = new LanguageSelectorViewModel();

        Assert.Equal(new[] { "drug aliases", "instructor application", "patient monitor" }, viewModel.Entries.Select(e => e.ApplicationId).OrderBy(a => a));
        var instructor = viewModel.Entries.Single(e => e.ApplicationId == "instructor application");
        Assert.Equal(new[] { "en-US", "nb-NO", "de-DE" }, instructor.SupportedLanguages.Select(l => l.Culture.Name));
        Assert.Equal("nb-NO", instructor.SelectedLanguage.Culture.Name);
        Assert.Equal(Item.NoLanguageSelected, viewModel.Entries.Single(e => e.ApplicationId == "drug aliases").SelectedLanguage);

        // The first choice fills only the applications without a language.
        viewModel.AllSelectedLanguage = new Item(new CultureInfo("nb-NO"));
        viewModel.SelectAllChanged();
        Assert.Equal(new[] { "nb-NO", "nb-NO", "en-US" }, viewModel.Entries.OrderBy(e => e.ApplicationId).Select(e => e.SelectedLanguage.Culture.Name));

        // Later choices set every application that has the language, and the others to their default.
        viewModel.AllSelectedLanguage = new Item(new CultureInfo("de-DE"));
        viewModel.SelectAllChanged();
        Assert.Equal(new[] { "en-US", "de-DE", "en-US" }, viewModel.Entries.OrderBy(e => e.ApplicationId).Select(e => e.SelectedLanguage.Culture.Name));

        // OK writes only the applications whose selection differs from the one read.
        var changed = viewModel.Entries.Where(e => e.SelectedLanguage != viewModel.OriginalEntries.Single(o => o.ApplicationId == e.ApplicationId).SelectedLanguage);
        Assert.Equal(new[] { "drug aliases", "instructor application" }, changed.Select(e => e.ApplicationId).OrderBy(a => a));
    }
}
