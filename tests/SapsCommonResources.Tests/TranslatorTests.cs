/*
 * The tests change the thread's cultures and Translator's static state. The field initializers
 * capture the thread's cultures when each test's instance is made, and Dispose puts them back and
 * clears the process-wide default cultures.
 */
using System;
using System.Globalization;
using System.Threading;
using SapsCommonResources;
using Xunit;

public class TranslatorTests : IDisposable
{
    private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
    private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

    [Fact]
    public void TheLanguageArgumentWinsOverTheRegistryLanguageWhichWinsOverTheCurrent()
    {
        Translator.setCultureInfoFromStartArgs(new[] { "AllowMultiple", "Language:nb-NO" }, "de-DE");
        Assert.Equal("nb-NO", Translator.SpecificLocale);
        Assert.Equal("nb-NO", Thread.CurrentThread.CurrentUICulture.Name);

        // A neutral "de" from the registry becomes the specific "de-DE".
        Translator.setCultureInfoFromStartArgs(new[] { "AllowMultiple" }, "de");
        Assert.Equal("de-DE", Translator.SpecificLocale);

        // With no argument and no registry value, the previous SpecificLocale stays.
        Translator.setCultureInfoFromStartArgs(new string[0], null);
        Assert.Equal("de-DE", Translator.SpecificLocale);
    }

    [Fact]
    public void TextsAreTranslatedThroughTheCommonResourcesOrShownAsTheyAre()
    {
        Translator.SapsCommonResourcesBridge_enableBridge();

        Assert.Equal("Another session", Translator.gettextTranslate("SessionDiffersTitle"));
        // A text with no entry comes back unchanged.
        Assert.Equal("Failed connecting to Manikin, please try again.", Translator.gettextTranslate("Failed connecting to Manikin, please try again."));
    }

    public void Dispose()
    {
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = uiCulture;
        CultureInfo.DefaultThreadCurrentCulture = null;
        CultureInfo.DefaultThreadCurrentUICulture = null;
    }
}
