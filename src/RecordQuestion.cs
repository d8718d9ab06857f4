/// <summary>
/// Serializable question with localized question and answer, an answer visual and audio keys.
/// </summary>
[System.Serializable]
public class RecordQuestion 
{
	public StringLocalized question;
	public StringLocalized answer;

	public string answerVisual;

	public string askAudio;
	public string answerAudio;
}
