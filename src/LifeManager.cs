/*
 * Tracks lives that refill over time. Init adds a LifeManager component to ObjBase.ROOT on first
 * use, and while lives are below BALLANCE.LIFE_MAX its Awake and Update call TicLife. TicLife
 * turns the whole restore periods elapsed since the stored spend time into lives. The static
 * getters call Init first; GetTotalLifeSeconds does not, and reads ACCOUNT directly.
 */
using UnityEngine;
using System;

public class LifeManager : MonoBehaviour {
	
	public static LifeManager manager = null;
	public static void Init()
	{
		if( manager == null )
		{
			manager = ObjBase.ROOT.AddComponent<LifeManager>();
		}
	}

	public static TimeSpan GetLifeTimeSpan()
	{
		Init ();
		return manager.getLifeTimeSpan ();
	}
	
	public static double GetLifeSeconds()
	{
		Init ();
		return manager.getLifeSeconds ();
	}
	
	/// <summary>
	/// Seconds until lives are full: missing lives times the restore time, minus the time elapsed,
	/// floored at 0. With 2 lives missing, a 600 s restore time and 300 s elapsed, this returns
	/// 900.
	/// </summary>
	public static float GetTotalLifeSeconds()
	{
		DateTime spendDate = ACCOUNT.GetLifeSpendDate ();
		TimeSpan ts = DateTime.UtcNow - spendDate;
		float elapsedSeconds = (ts.TotalSeconds < float.MaxValue) ? (float) ts.TotalSeconds : float.MaxValue;
		
		int currLifes = ACCOUNT.GetLife ();
		int totalLife = BALLANCE.LIFE_MAX;
		int lifesNeed = totalLife - currLifes;
		if (lifesNeed > 0) {
			float timeForRestore = lifesNeed * BALLANCE.LIFE_RESTORE_TIME;
			return Mathf.Max(0, timeForRestore - elapsedSeconds);
		}
		return 0;
	}
	
	void Awake () {
		if( ACCOUNT.GetLife() < BALLANCE.LIFE_MAX ) {
			TicLife();
		}
	}
	
	private void TicLife()
	{
		double timeNow = getLifeSeconds();
		// Only whole periods count: 1500 s elapsed with a 600 s period restores 2 lives.
		int countLifesRestored = Mathf.FloorToInt((float)timeNow / BALLANCE.LIFE_RESTORE_TIME );
		
		if( countLifesRestored > 0 ) {
			ACCOUNT.AddLife(countLifesRestored);
			// The spend time moves on by the restored periods only while below the cap, so the time
			// already counted toward the next life is kept.
			if( ACCOUNT.GetLife() < BALLANCE.LIFE_MAX ) {
				ACCOUNT.SetSpendLifeTime(ACCOUNT.GetLifeSpendDate().AddSeconds(countLifesRestored * BALLANCE.LIFE_RESTORE_TIME));
			}
		}
	}
	
	public TimeSpan getLifeTimeSpan()
	{
		long spendTime = ACCOUNT.GetLifeSpendTime();
		DateTime now = DateTime.UtcNow;
		DateTime then = DateTime.FromFileTimeUtc(spendTime);
		return now - then;
	}
	
	public double getLifeSeconds()
	{
		// Returns 0 when lives are full or when the spend time lies in the future.
		if (ACCOUNT.GetLife () >= BALLANCE.LIFE_MAX) {
			return 0;
		}
		
		double val = getLifeTimeSpan().TotalSeconds;
		if (val > 0) {
			return val;
		}
		return 0;
	}
	
	void Update ()
	{
		if( ACCOUNT.GetLife() < BALLANCE.LIFE_MAX ) {
			TicLife();
		}
	}
}
