using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RecordAccount
{
	public RecordData data;
	public Money money;
	public int score;
	public RecordResult[] results;
	public  List<RecordLocationState> locations;

	/// <summary>
	/// Enum order matters if the value is stored as a number; append new versions at the end.
	/// </summary>
	public enum Version {WILD, FULL, LITE};
	public Version version;	// последняя версия игры, с которой стартовал игрок
	public bool musicOn;
	public bool soundOn;
	public Language language;
	public bool xk;				// разрешение на обработку персональных данных
	public List<RecordWeapon> weapon;
	public int life;
	public long life_spend_time;
	public long rewarded_time; // время последнего просмотра видео за награду
	public List<RecordChestTime> chest_times;
	public bool person_tutorial;
	public List<ToolType> tools;
	public List<string> actions_completed;
	public List<string> actions_restarted;
	public long life_ads_date;
	public int life_ads_count;
	public List<RecordScore> global_score;			// счетчик для сбора коллекции
	public bool has_payments;
	public List<RecordCollectionState> collections;	// состояние коллекций

	public enum SEX {UNKNOWN, MALE, FEMALE}
	
	public RecordAccount()
	{	}
	
	new public string ToString()
	{
		return "RecordAccount[version=" + version + ", money=" + money +  "]";
	}
}
