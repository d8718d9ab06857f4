/*
 * Holds data for cross-promoted apps: RecordApps wraps an array of RecordAppsData entries.
 * appsLocal is a built-in set of three entries whose icon_url values are plain names rather than
 * web addresses.
 */
using UnityEngine;

[System.Serializable]
public class RecordAppsData
{
	public string app_id;
	public string app_name;
	public string icon_url;
	public string about;
	public string appstore;
	public string googleplay;

	public RecordAppsData() {}
}

[System.Serializable]
public class RecordApps
{
	public RecordAppsData[] apps;

	public RecordApps() {}

	/// <summary>
	/// Static and shared by all callers; each entry pairs an App Store link and a Google Play link
	/// for the same app_id.
	/// </summary>
	public static RecordAppsData[] appsLocal = new RecordAppsData[] {
		new RecordAppsData() {
			app_id = "mobi.fenvanex.cuisine",
			app_name = "Dorritor. Кулинария",
			about = "Прими участие в кулинарных приключениях Лосяша!",
			appstore = "http://itunes.apple.com/app/id917212879",
			googleplay = "https://play.google.com/store/apps/details?id=mobi.fenvanex.cuisine",
			icon_url="icon-cuisine"},
		new RecordAppsData() {
			app_id = "mobi.fenvanex.dreams",
			app_name = "Dorritor. Снотворец",
			about = "Загляни в мир снов и фантазий своих любимых персонажей!",
			appstore = "http://itunes.apple.com/app/id983063105",
			googleplay = "https://play.google.com/store/apps/details?id=mobi.fenvanex.dreams",
			icon_url="icon-dreams"},
		new RecordAppsData() {
			app_id = "mobi.fenvanex.wishes",
			app_name = "Dorritor. Желания",
			about = "Увлекательная игра про Нюшу и её волшебную палочку!",
			appstore = "http://itunes.apple.com/app/id994873737",
			googleplay = "https://play.google.com/store/apps/details?id=mobi.fenvanex.wishes",
			icon_url="icon-wishes"}
	};
}
