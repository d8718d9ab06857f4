/*
 * Checks text lookup by language. It covers the choice made through a language button and its
 * saving in account.save, the device language for a new player, local files overriding built-in
 * texts, fallback for missing texts, and word wrapping. Keys are read through RecordLocalization,
 * whose table is static, so a test that changes it loads it again afterwards.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameTest
{
	/// <summary>
	/// The button is filled while inactive so its startup code sees flag and language, then tapped
	/// as a player would.
	/// </summary>
	static void TapLanguage(Language language)
	{
		GameObject go = new GameObject("button-language");
		go.SetActive(false);
		ButtonLanguage button = go.AddComponent<ButtonLanguage>();
		button.flag = go.AddComponent<Image>();
		button.language = language;
		go.SetActive(true);
		button.OnTap();
	}

	static string Text(string key)
	{
		return RecordLocalization.getStringLoc(key).getString();
	}

	[Fact]
	public void TextsFollowTheLanguageChosenAndSaved()
	{
		TapLanguage(Language.English);
		Assert.Equal("YES", Text("TXT_YES"));
		TapLanguage(Language.Russian);
		Assert.Equal("ДА", Text("TXT_YES"));

		// The next start reads the choice back from account.save.
		ACCOUNT.Reset();
		PUBLIC.language = Language.UNKNOWN;
		// IsFull reads the account from account.save again and is expected to set the language
		// back to Russian.
		ACCOUNT.IsFull();
		Assert.Equal(Language.Russian, PUBLIC.language);
	}

	[Fact]
	public void NewPlayerGetsTheDeviceLanguage()
	{
		// A Portuguese device must give Brazilian.
		Host.Language = SystemLanguage.Portuguese;
		ObjBase.initROOT();
		Assert.Equal(Language.Brazilian, PUBLIC.language);
	}

	[Fact]
	public void LocalFileOverridesBuiltInText()
	{
		PUBLIC.language = Language.English;
		// A '}' after an entry has closed is skipped.
		File.WriteAllText("localization.English.txt", "{TXT_NO, NOPE\\nNEVER}},\n{no-such-key, x}", Encoding.UTF8);
		ObjBase.initROOT();
		try
		{
			Assert.Equal("NOPE\nNEVER", Text("TXT_NO"));
			Assert.Empty(Host.Exceptions);
			Assert.Equal("НЕТ", RecordLocalization.getStringLoc("TXT_NO").GetString(Language.Russian, Language.English));
		}
		finally
		{
			// The table is static: put the built-in text back for other tests.
			File.WriteAllText("localization.English.txt", "{TXT_NO, NO}", Encoding.UTF8);
			RecordLocalization.LoadLocalizations();
		}
	}

	[Theory]
	[InlineData(Language.Swedish, Language.English, "ja")]
	[InlineData(Language.English, Language.Swedish, "ja")]
	[InlineData(Language.English, Language.Brazilian, "да")]
	[InlineData(Language.RUS_ENG, Language.English, "да")]
	public void MissingTextFallsBackThenToRussian(Language language, Language fallback, string expected)
	{
		// en is empty, so it counts as missing. English falls back to Swedish "ja". Brazilian and
		// its English fallback both lack text, so Russian "да" is used. RUS_ENG with an English
		// fallback also ends with "да".
		StringLocalized str = new StringLocalized() { key = "k", ru = "да", en = "", sw = "ja" };
		Assert.Equal(expected, str.GetString(language, fallback));
	}

	[Theory]
	[InlineData("one two three four", 9, "one two\nthree\nfour")]
	[InlineData("a verylongword b", 4, "a\nverylongword\nb")]
	[InlineData("ab cd\nef gh", 5, "ab cd\nef gh")]
	public void FormatStringWrapsAtWidth(string text, int width, string expected)
	{
		// Wrapping must leave already wrapped text unchanged. A word longer than the width gets a
		// line of its own rather than being cut.
		Assert.Equal(expected, PUBLIC.formatString(text, width));
		Assert.Equal(expected, PUBLIC.formatString(expected, width));
	}

	[Fact]
	public void FormatStringWrapsEveryLanguageInPlace()
	{
		StringLocalized str = new StringLocalized() { ru = "раз два три", en = "one two three" };
		PUBLIC.FormatString(str, 7);
		Assert.Equal("раз два\nтри", str.ru);
		Assert.Equal("one two\nthree", str.en);
		Assert.Null(str.sw);
	}
}
