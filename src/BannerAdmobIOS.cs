/*
 * Names itself; every other call falls to BANNER's no-op defaults.
 */
using UnityEngine;

public class BannerAdmobIOS : BANNER  {
	
	public override string Name {
		get {
			return "BannerAdmobIOS";
		}
	}
}
