/*
 * Supplies game balance values from a RecordData. The static properties and helpers read it
 * through GetBallance, which returns the downloaded record once it is set and the built-in
 * baseBallance before that. Load races a download against a 5-second timer; whichever finishes
 * first calls onLoadComplete, which stores the parsed record in ACCOUNT or falls back to saved or
 * default data, then runs onComplete. The remaining methods map chest and item types to costs and
 * times, and draw random chests, persons, awards and weighted indices.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BALLANCE : XMLStoreClass {

	public const int LIFE_MAX = 5;

	/// <summary>
	/// Each property calls GetBallance on every access, so values change as soon as a load stores a
	/// record.
	/// </summary>
	public static int BUY_LIFE_ADS_DELAY { get{ return GetBallance().ads;} }
	public static int BUY_LIFE_ADS_COUNT { get{ return GetBallance().adl;} }
	public static float INTERSTITIAL_DELAY { get{ return GetBallance().in_delay;} }
	public static float REWARDED_VIDEO_DELAY { get{ return GetBallance().rv_delay;} }

	public static float REWARDED_VIDEO_RATE_MIN { get{ return GetBallance().rv_cmin;} }
	public static float REWARDED_VIDEO_RATE_MAX { get{ return GetBallance().rv_cmax;} }
	public static int LIFE_RESTORE_TIME { get{ return GetBallance().lrt;} }
	public static int LIFE_COST { get{ return GetBallance().lrc;} }

	public static int CHEST_COOPER_TIME { get{ return GetBallance().ctc;} }
	public static int CHEST_SILVER_TIME { get{ return GetBallance().cts;} }
	public static int CHEST_GOLDEN_TIME { get{ return GetBallance().ctg;} }

	public static int HOME_EZHIK_TIME { get{ return GetBallance().ht1;} }
	public static int HOME_NUSHA_TIME { get{ return GetBallance().ht2;} }
	public static int HOME_KROSH_TIME { get{ return GetBallance().ht3;} }
	public static int EXTRA_STEPS_COST { get{ return GetBallance().scst;} }
	public static int EXTRA_STEPS_COUNT { get{ return GetBallance().scnt;} }

	private static string fileNameUrl = "rooms2-android-v1.data";
	/// <summary>
	/// Ad network weights for GetRandomAdNetIndex; {50,50,0} picks index 0 or 1 with equal odds.
	/// </summary>
	private static int[] adncs = {50,50,0};

	private static string urlPrefix = "http://config.example/data-apps/";

	private static RecordData recordBallance = null;
	/// <summary>
	/// Non-null while the load timeout is pending. waitLoad clears it when it fires, which tells
	/// doLoad to drop a late download.
	/// </summary>
	private static UnityEngine.Coroutine waitLoadCoroutine = null;
	/// <summary>
	/// Defaults used until a load completes. Time values are written as products, e.g. ctc = 3600*6
	/// = 21600. pc5, pc6, pc7 and pc9 are null, so GetWeaponCost returns null for KAR, SOVA, LOS
	/// and PIN.
	/// </summary>
	private static RecordData baseBallance = new RecordData(){
		ads = 12, // через n-ое количество игр предлагать Реклама+Жизнь
		adl = 3, // количество жизней за просмотр рекламы
		data = System.DateTime.UtcNow.ToFileTimeUtc(), // дата загрузки данных
		la = new Money(){ingame=3,special=1},
		cc = new Money(){ingame=15},
		cs = new Money(){special=15}, //награда за серебряный сундук (случайная Кристаллов от 1 до цифры)
		in_delay = 240, // "Полноэкранная реклама между уровнями выводится не чаще чем одной...в 4 минуты;"
		rv_delay = 300, // "Видеореклама Centrifuge выводится не чаще чем одной...в 5 минут" 
		rv_cmin = 0.15f, // Конфигурируемое значение коэффициенты на вероятность выпадения любого из возможных призов за просмотр видеорекламы 15% [0.15]
		rv_cmax = 1.00f, //Конфигурируемое значение коэффициента на вероятность выпадения любого из возможных призов за просмотр видеорекламы 100% [1.00]
		rv_chs = new int[]{80,20,0}, // процент шанса выбор сундуков
		adncs = adncs, // процент шанса рекламомных партнёров
		lrc = 200,
		lrt = 30*60,
		ctc = 3600*6,
		cts = 3600*12,
		ctg = 3600*24,
		cc1 = new Money(){ingame=10},
		cc2 = new Money(){ingame=35},
		cc3 = new Money(){special=25},
		ht1 = 3600*20,
		ht2 = 3600*22,
		ht3 = 3600*24,
		hb1 = 10,
		hb2 = 15,
		hb3 = 25,
		ho1 = 15,
		ho2 = 20,
		ho3 = 25,
		scnt = 5,
		scst = 30,
		pc1 = new Money(){ingame=20},
		pc2 = new Money(){ingame=50},
		pc3 = new Money(){ingame=100},
		pc4 = new Money(){ingame=200},
		pc5 = null,
		pc6 = null,
		pc7 = null,
		pc8 = new Money(){ingame=20},
		pc9 = null
	};
	public static RecordData GetBallance(){
		if(recordBallance != null){
			return recordBallance;
		}else{
			return baseBallance;
		}
	}

	public static RecordData GetBaseBallance(){
		return baseBallance;
	}

	public static Money GetWeaponCost(Match3Item.Type type){
		switch(type){
		case Match3Item.Type.BARASH: return GetBallance().pc1;
		case Match3Item.Type.EZHIK: return GetBallance().pc2;
		case Match3Item.Type.NUSHA: return GetBallance().pc3;
		case Match3Item.Type.KROSH: return GetBallance().pc4;
		case Match3Item.Type.KAR: return GetBallance().pc5;
		case Match3Item.Type.SOVA: return GetBallance().pc6;
		case Match3Item.Type.LOS: return GetBallance().pc7;
		case Match3Item.Type.BIBI: return GetBallance().pc8;
		case Match3Item.Type.PIN: return GetBallance().pc9;
		}
		return null;
	}

	/// <summary>
	/// GOLDEN and every type not listed, such as TINY, fall to the golden chest time.
	/// </summary>
	public static int GetChestOpenTimeMax(RecordChest.Type type){
		switch (type){
		case RecordChest.Type.COOPER: return CHEST_COOPER_TIME;
		case RecordChest.Type.SILVER: return CHEST_SILVER_TIME;
		case RecordChest.Type.NUSHA: return HOME_NUSHA_TIME;
		case RecordChest.Type.EZHIK: return HOME_EZHIK_TIME;
		case RecordChest.Type.KROSH: return HOME_KROSH_TIME;
		default: return CHEST_GOLDEN_TIME;
		}
	}

	/// <summary>
	/// Only the three home types have a cost; others return null. A new Money is built on each
	/// call.
	/// </summary>
	public static Money GetHomeCost(RecordChest.Type type){
		switch (type)
		{
		case RecordChest.Type.EZHIK: return new Money(){special=GetBallance().hb1};
		case RecordChest.Type.NUSHA: return new Money(){special=GetBallance().hb2};
		case RecordChest.Type.KROSH: return new Money(){special=GetBallance().hb3};
		}
		return null;
	}

	public static Money GetChestCost(RecordChest.Type type){
		switch (type){
		case RecordChest.Type.COOPER: return GetBallance().cc1;
		case RecordChest.Type.SILVER: return GetBallance().cc2;
		case RecordChest.Type.GOLDEN: return GetBallance().cc3;
		case RecordChest.Type.EZHIK: return new Money(){special=GetBallance().ho1};
		case RecordChest.Type.NUSHA: return new Money(){special=GetBallance().ho2};
		case RecordChest.Type.KROSH: return new Money(){special=GetBallance().ho3};
		}
		return null;
	}

	public static RecordChest GetRandomChest( RecordChest.Type chestType){
		RecordChest chest = new RecordChest();
		RecordChest.Type type = chestType;
		float f = UnityEngine.Random.Range(0,1f);
		switch (type){
		case RecordChest.Type.TINY:
			int tcnt = GetBallance().cc.ingame;
			// Random.Range with ints excludes the maximum: with cc.ingame 15, tcnt/2 is 7, so igo
			// is 1 to 6.
			int igo = UnityEngine.Random.Range(1, tcnt / 2); 
			return new RecordChest(){type = type, money = new Money(){ingame = igo}};
			
		case RecordChest.Type.COOPER: 
			int ccnt = GetBallance().cc.ingame;
			// With cc.ingame 15 this draws 3 to 14.
			int ico = UnityEngine.Random.Range(ccnt/5, ccnt); 
			return new RecordChest(){type = type, money = new Money(){ingame = ico}};

		case RecordChest.Type.SILVER: 
			int scni = GetBallance().cs.ingame;
			int scnp = GetBallance().cs.special;
			// Negative draws clamp to 0, so special currency is given only when no ingame amount
			// is. With the default cs.ingame of 0, Range(0,0) returns 0 and isp is 1 to 14.
			int isi = Mathf.Max(0,UnityEngine.Random.Range(-scni,scni)); 
			int isp = (isi>0) ? 0 : UnityEngine.Random.Range(1,scnp); 
			return new RecordChest(){type = type, money = new Money(){ingame=isi,special=isp}};

		case RecordChest.Type.GOLDEN: 
			return new RecordChest(){type = type, personType = BALLANCE.GetRandomPerson()};

		case RecordChest.Type.EZHIK: 
			return new RecordChest(){type = type, personType = Match3Item.Type.EZHIK};

		case RecordChest.Type.NUSHA: 
			return  new RecordChest(){type = type, personType = Match3Item.Type.NUSHA};

		case RecordChest.Type.KROSH:
			return new RecordChest(){type = type, personType = Match3Item.Type.KROSH};
		}

		return null;
	}

	private static Match3Item.Type GetRandomPerson(){
		// The integer draw gives 150 values from -50 to 99. Of these, 4 give KROSH, 5 each give
		// NUSHA, EZHIK and LOS, 10 each give SOVA, KAR, BIBI and PIN, and the 91 from -50 to 40
		// give BARASH.
		float f = UnityEngine.Random.Range(-50,100); 
		if(f > 95){
			return  Match3Item.Type.KROSH;
		}else if(f > 90){
			return  Match3Item.Type.NUSHA;
		}else if(f > 85){
			return  Match3Item.Type.EZHIK;
		}else if(f > 80){
			return  Match3Item.Type.LOS;
		}else if(f>70){
			return  Match3Item.Type.SOVA;
		}else if(f>60){
			return  Match3Item.Type.KAR;
		}else if(f>50){
			return  Match3Item.Type.BIBI;
		}else if(f>40){
			return Match3Item.Type.PIN;
		}else{
			return  Match3Item.Type.BARASH;
		}
	}

	/// <summary>
	/// Awards only the stars gained over the level's stored count: e.g. stars 3, prev_stars 1 and
	/// level_index 9 give money 2 and score floor(2/3*9) = 6. Special currency and the level's
	/// person award come only when no stars were stored before. An unknown level or fewer than 1
	/// star returns null.
	/// </summary>
	public static RecordAward GetAward(string level_id,int stars){
		if(stars < 1){
			return null;
		}

		RecordAward ra = null;
		int level_index = LEVELS.GetLevelIndex(level_id);
		if(level_index >= 0){
			int prev_stars = ACCOUNT.GetStars(level_id);
			int max_money = GetBallance().la.ingame;
			float m = Mathf.Max(0,(stars-prev_stars))/3f;

			int money = (stars > prev_stars) ? stars-prev_stars : 0;
			int score = Mathf.FloorToInt(m * level_index);
			int special = (ACCOUNT.GetStars(level_id) < 1) ? GetBallance().la.special : 0;

			Match3Item.Type person = (prev_stars == 0) ? LEVELS.GetLevelPersonAward(level_id) : Match3Item.Type.NONE;

			ra = new RecordAward(){money = new Money(){ingame=money,special=special},person = person,score = score};

		}
		return ra;
	}

	/// <summary>
	/// Default weights {80,20,0} give COOPER 80% and SILVER 20%. GOLDEN needs a nonzero third
	/// weight, and any other index falls to COOPER.
	/// </summary>
	public static RecordChest.Type GetRandomChest(){
		int i = GetRandomIndex(GetBallance().rv_chs);
		switch(i){
		case 2: 
			return RecordChest.Type.GOLDEN;

		case 1: 
			return RecordChest.Type.SILVER;

		default:
			return RecordChest.Type.COOPER;
		}
	}

	public static int GetRandomAdNetIndex(){
		return GetRandomIndex(GetBallance().adncs);
	}

	/// <summary>
	/// Weighted pick: with weights {80,20,0}, ri is 0..99; values below 80 give index 0 and the
	/// rest give index 1.
	/// </summary>
	public static int GetRandomIndex(int[] data){
		// Null or single-weight arrays always give index 0.
		if(data == null || data.Length<2){
			return 0;
		}
		int all = 0;
		foreach(int i in data){
			all+=i;
		}
		int ri = UnityEngine.Random.Range(0,all);
		int m = 0;
		for (int i=0;i<data.Length;i++){
			m+=data[i];
			// Because the check is < m, each index gets as many values as its weight.
			if(ri <m){
				return i;
			}
		}

		// Reached only when no running sum exceeds ri, as with all-zero weights where Range(0,0)
		// gives 0; the result is one past the last index.
		return data.Length;
	}

	/// <summary>
	/// Both the download and its timeout run as coroutines on ROOT's Root component.
	/// </summary>
	public static void Load(System.Action onComplete){
		ObjBase.ROOT.GetComponent<Root>().StartCoroutine(doLoad(onComplete));
	}

	private static IEnumerator doLoad(System.Action onComplete){
		// The 5-second timer starts before the request, so a slow or hanging download still
		// completes the load with defaults.
		waitLoadCoroutine = ObjBase.ROOT.GetComponent<Root>().StartCoroutine(waitLoad(5, onComplete));
		WWW www = new UnityEngine.WWW(urlPrefix+fileNameUrl);
		yield return www;
		// A download that comes after the timeout is dropped: the defaults are in use and
		// onComplete has run.
		if(waitLoadCoroutine == null){
			yield break;
		}
		if(www.error == null){
			UnityEngine.Debug.Log("DATA load complete");
			byte[] buff = www.bytes;
		
			// The bytes are read as ASCII text and passed to FromStringEncrypted for parsing.
			string res = System.Text.Encoding.ASCII.GetString(buff);
			onLoadComplete(res,onComplete);
		}else{
			UnityEngine.Debug.Log("DATA Load error: "+www.error);
			onLoadComplete(null,onComplete);
		}
	}

	private static IEnumerator waitLoad(float delay, System.Action onComplete){
		yield return new WaitForSeconds(delay);
		waitLoadCoroutine = null;
		onLoadComplete(null,onComplete);
	}

	private static void onLoadComplete(string str_data, System.Action onComplete){
		// When the download wins, the pending timer is stopped so it cannot call onComplete a
		// second time.
		if(waitLoadCoroutine != null){
			ObjBase.ROOT.GetComponent<Root>().StopCoroutine(waitLoadCoroutine);
		}
	
		if(str_data!=null){
			recordBallance = (RecordData)XMLStoreClass.FromStringEncrypted(typeof(RecordData),str_data);

			// A parse failure falls back to the record ACCOUNT.GetData returns, then to the
			// defaults; a successful parse is stored and saved in ACCOUNT.
			if(recordBallance == null){
				RecordData recAcc = ACCOUNT.GetData(); 
				if(recAcc != null){
					recordBallance = recAcc;
				}else{
					recordBallance = baseBallance;
				}
				UnityEngine.Debug.Log("DATA load: serialize error, USE DEFAULT DATA");
			}else{
				ACCOUNT.SetData(recordBallance);
				ACCOUNT.Save();
				UnityEngine.Debug.Log("DATA load succeeded");
			}

		}else{
			recordBallance = baseBallance;
		}

		if(onComplete != null){
			onComplete();
		}
	}
	
}
