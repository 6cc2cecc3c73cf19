using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GameCore.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : SceneTest, IDisposable
{
    private readonly CultureInfo culture = CultureInfo.CurrentUICulture;

    public LocalizationTests()
    {
        // Each LangCode needs a matching .txt file, or reading it throws and every test in the
        // class fails.
        foreach (var lang in Enum.GetValues<LangCode>())
        {
            Table(lang, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", lang + ".txt")));
        }
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
    }

    public void Dispose() => CultureInfo.CurrentUICulture = culture;

    /// <summary>Puts a Localization asset for lang, as its prefab under Resources/Localization/ would be.</summary>
    private static void Table(LangCode lang, string text)
    {
        var localization = new GameObject().AddComponent<Localization>();
        localization.langCode = lang;
        localization.asset = new TextAsset(text);
        Resources.Add("Localization/" + lang, localization);
    }

    /// <summary>The Localizer of a new start of the game.</summary>
    private static Localizer Start()
    {
        // Reflection reaches the private static field. Setting it to null makes instance build a
        // new Localizer from device culture and PlayerPrefs.
        typeof(Localizer).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return Localizer.instance;
    }

    [Fact]
    public void LocalizerTakesDeviceLanguageThenSetLangLoadsSavesAndRaises()
    {
        // Nothing is saved yet, so the device language decides: ru-RU maps to Russian.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        var localizer = Start();
        Assert.Equal(LangCode.Russian, localizer.Language);
        Assert.Equal("Деньги", localizer.GetText("money"));

        string seen = null;
        // The handler reads through Localizer.instance, so its result shows that the English table
        // is already loaded when the event is raised.
        Action<LangCode> handler = code => seen = code + ": " + Localizer.instance.GetText("title");
        Localizer.OnChangedLanguage += handler;
        localizer.SetLang(LangCode.English);
        Localizer.OnChangedLanguage -= handler;
        Assert.Equal("English: Coin Run", seen);
        Assert.Equal("English", PlayerPrefs.GetString("currentLang"));
        // An unknown key comes back unchanged rather than null.
        Assert.Equal("missing", localizer.GetText("missing"));
        Assert.Equal(new[] { "title", "welcome", "money" }, localizer.GetKeys());
    }

    [Fact]
    public void SavedLanguageWinsOverDeviceLanguageOnTheNextStart()
    {
        // SetLang saves the language, so the next start picks Russian even though the culture is
        // back to en-US.
        Start().SetLang(LangCode.Russian);
        Assert.Equal(LangCode.Russian, Start().Language);
    }

    [Fact]
    public void TableTurnsLiteralNewlineIntoLineBreakAndSkipsLinesWithoutTab()
    {
        // A line holds a key and its text separated by a tab. The two characters backslash and n
        // become a real line break, and "no tab here" has no tab, so it is dropped. This table
        // replaces the English one that the constructor registered.
        Table(LangCode.English, "a\tfirst\\nsecond\nno tab here\nb\tB");
        var localizer = Start();
        Assert.Equal("first\nsecond", localizer.GetText("a"));
        Assert.Equal(new[] { "a", "b" }, localizer.GetKeys());
    }

    [Fact]
    public void GetSpriteLoadsFromTheLanguageFolderAndWarnsWhenMissing()
    {
        var logo = new Sprite();
        // Sprites are looked up under Localization/<language>/<name>, so switching to Russian
        // finds nothing and logs a warning.
        Resources.Add("Localization/English/logo", logo);
        var localizer = Start();
        Assert.Same(logo, localizer.GetSprite("logo"));
        localizer.SetLang(LangCode.Russian);
        Assert.Contains("Sprite logo not found in Russian", Logged(() => Assert.Null(localizer.GetSprite("logo"))));
    }

    [Fact]
    public void LocalizationSelectorListsLanguagesShowsCurrentAndSwitches()
    {
        Start().SetLang(LangCode.Russian);
        var go = Inactive();
        var dropdown = go.AddComponent<Dropdown>();
        go.AddComponent<LocalizationSelector>();
        go.SetActive(true);
        FrameLoop.Step();

        // The options follow the LangCode order. Value 1 marks Russian as current, and setting
        // value 0 through the stub's event switches the Localizer to English.
        Assert.Equal(new[] { "English", "Russian" }, dropdown.options.Select(option => option.text));
        Assert.Equal(1, dropdown.value);
        dropdown.value = 0;
        Assert.Equal(LangCode.English, Localizer.instance.Language);
    }

    [Fact]
    public void UILangTextShowsItsKeyFollowsChangesAndStopsOnceDestroyed()
    {
        Start();
        var go = Inactive("Label");
        var label = go.AddComponent<UILangText>();
        label.key = "title";
        go.SetActive(true);
        var text = go.GetComponent<Text>();
        // The text is filled on activation, before any frame has run.
        Assert.Equal("Coin Run", text.text);
        FrameLoop.Step();
        Localizer.instance.SetLang(LangCode.Russian);
        Assert.Equal("Бег за монетами", text.text);

        // After Destroy, a later language change must leave the old text in place. A label without
        // a key logs a warning that names its object.
        UnityEngine.Object.Destroy(go);
        Localizer.instance.SetLang(LangCode.English);
        Assert.Equal("Бег за монетами", text.text);
        Assert.Contains("Key in the UILangText component on Empty is null or empty",
            Logged(() => new GameObject("Empty").AddComponent<UILangText>()));
    }
}
