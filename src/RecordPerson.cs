/// <summary>
/// Serializable person record: id, localized name and action, visual and kind.
/// </summary>
[System.Serializable]
public class RecordPerson 
{
	public enum Type
	{
		UNKNOWN = 0,
		TARGET,
		MONSTER
	}

	public string id;
	public StringLocalized name;
	public string visual;

	public Type type;

	public StringLocalized action;
}
