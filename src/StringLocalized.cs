[System.Serializable]
public class StringLocalized
{
	public string key;
	public string ru;
	public string en;
	public string sw;
	public string br;

	public string getString()
	{
		return GetString(PUBLIC.language, Language.English);
	}

	// The text in lang, else in fallback, else English, else Russian; never null (the texts file
	// of a language has a line for every key).
	public string GetString(Language lang, Language fallback)
	{
		foreach (string s in new string[] { Get(lang), Get(fallback), en, ru })
			if (!string.IsNullOrEmpty(s)) return s;
		return string.Empty;
	}

	// Texts from the localization files keep line breaks as "\n" (see RecordLocalization.GetTexts).
	public void AddString(string text, Language lang)
	{
		if (text == null) return;
		text = text.Replace("\\n", "\n");
		switch (lang)
		{
			case Language.Russian: ru = text; break;
			case Language.English: en = text; break;
			case Language.Swedish: sw = text; break;
			case Language.Brazilian: br = text; break;
		}
	}

	private string Get(Language lang)
	{
		switch (lang)
		{
			case Language.Russian:
			case Language.RUS_ENG: return ru;
			case Language.English: return en;
			case Language.Swedish: return sw;
			case Language.Brazilian: return br;
		}
		return null;
	}
}
