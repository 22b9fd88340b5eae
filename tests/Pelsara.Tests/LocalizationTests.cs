/*
 * Exercises the static Localization API and the TextLocalization component with english and german
 * data. Language changes are global, so every test switches back to english first, and the last
 * test calls TestGame.Load again because it leaves german active.
 */
using System;
using Pelsara.Localizations;
using Pelsara.Localizations.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    static void Load()
    {
        TestGame.Load();
        // Each test starts from english, whatever language an earlier test switched to.
        Localization.ChangeLanguage("english", true);
    }

    [Fact]
    public void LocalizesKeysAndChangesLanguage()
    {
        Load();
        Assert.Equal("Close", LocalizationKeys.ButtonClose.Localized);
        Assert.Equal("Close", Localization.Localize("button.close"));
        // FormatLocalized fills the key's placeholder with 3, giving "Level 3".
        Assert.Equal("Level 3", LocalizationKeys.MatchThreeLevel.FormatLocalized(3));

        var changes = 0;
        Action changed = () => changes++;
        Localization.OnLanguageChangeEvent += changed;
        // The second, identical change does not raise the event again, so the counter ends at 1.
        Localization.ChangeLanguage("german");
        Localization.ChangeLanguage("german");
        Localization.OnLanguageChangeEvent -= changed;
        Assert.Equal(1, changes);
        Assert.Equal("german", Localization.GetLanguage());
        Assert.Equal("Schließen", LocalizationKeys.ButtonClose.Localized);
        // The key lookup ignores case. Passing a language explicitly reads english while german is
        // the current language.
        Assert.Equal("Close", Localization.Localize("Button.Close", "english"));
        Assert.Equal(new[] { "english", "german" }, LocalizationData.Instance.GetLanguageOptions());
    }

    [Fact]
    public void MissingKeysAreMarkedAndTagsReplaced()
    {
        Load();
        // An unknown key comes back as the key itself, prefixed with NOLOC: and still not reported
        // by HasKey.
        Assert.Equal("NOLOC:No.Such.Key", Localization.Localize("No.Such.Key"));
        Assert.False(Localization.HasKey("No.Such.Key"));
        Localization.AddStringReplacement("pet", "Mametchi");
        // Tags such as %pet% are replaced by default, even in the missing-key result. Passing
        // false leaves the tag as written. An empty key gives an empty string, not a NOLOC marker.
        Assert.Equal("NOLOC:Mametchi", Localization.Localize("%pet%"));
        Assert.Equal("NOLOC:%pet%", Localization.Localize("%pet%", false));
        Assert.Equal(string.Empty, new LocalizationKey("").Localized);
    }

    [Fact]
    public void MatchesSystemLanguage()
    {
        Load();
        var data = LocalizationData.Instance;
        // Japanese has no table and falls back to english. A name with a region, such as "German
        // (Austria)", still matches german.
        Assert.Equal("german", data.GetMatchingLanguage(SystemLanguage.German.ToString()));
        Assert.Equal("english", data.GetMatchingLanguage(SystemLanguage.Japanese.ToString()));
        Assert.Equal("german", data.GetMatchingLanguage("German (Austria)"));
    }

    [Fact]
    public void TextLocalizationFollowsLanguageAndParameters()
    {
        Load();
        var localization = new GameObject("Label").AddComponent<TextLocalization>();
        localization.Key = LocalizationKeys.ButtonRetry;
        // The text is read after one frame has run with the key set.
        Engine.RunFrame();
        Assert.Equal("Retry", localization.TextComponent.text);
        Localization.ChangeLanguage("german");
        Assert.Equal("Erneut versuchen", localization.TextComponent.text);

        localization.Key = LocalizationKeys.MatchThreeLevel;
        // The level key has a placeholder, and no parameters handler is set yet, so the text stays
        // empty. Once SetParametersHandler supplies "5", the text updates at once.
        Assert.Equal(string.Empty, localization.TextComponent.text);
        localization.SetParametersHandler(() => new[] { "5" });
        Assert.Equal("Level 5", localization.TextComponent.text);
        // Restores the default state, because this test leaves the language on german.
        TestGame.Load();
    }
}
