/// <summary>
/// Rating entry: visual, localized name, achievement id, and score, star and scene values.
/// </summary>
public class RecordRating
{
	public string visual;
	public StringLocalized name;
	public string achievementId;

	public int score;
	public int stars;
	public int scenes;

    public string GetSkin()
    {
		string s = string.Empty;

		return visual + s;
	}

	public string ToString()
    {
		// name must be set, because getString is called on it.
		return "RecordRating[ visual=" + visual + ", name=" + name.getString() + ", scenes=" + scenes + ", stars=" + stars + ", scores=" + score;
	}
}
