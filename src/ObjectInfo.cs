/*
 * Holds Russian and English text and audio for an object and returns whichever matches
 * PUBLIC.language. Every language other than Russian gets the English version. getTextLocalized
 * packs both texts into one StringLocalized.
 */
using UnityEngine;

public class ObjectInfo : ObjBase {
	public string type;
	public string txt_rus;
	public string txt_eng;
	public AudioClip audio_rus;
	public AudioClip audio_eng;
	public string message;

	public void PlayAudio(){
		playAudio (getAudio ());
	}
	public AudioClip getAudio(){
		if (PUBLIC.language == Language.Russian) {
			return audio_rus;
		}
		return audio_eng;

	}
	public string getText(){
		if (PUBLIC.language == Language.Russian) {
			return txt_rus;
		}
		return txt_eng;
	}
	public StringLocalized getTextLocalized(){
		return new StringLocalized () {ru = txt_rus, en = txt_eng};
	}
}
