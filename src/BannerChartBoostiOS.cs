/// <summary>
/// Names itself; every other call falls to BANNER's no-op defaults.
/// </summary>
public class BannerChartBoostiOS : BANNER {
	
	public override string Name {
		get {
			return "BannerChartBoostiOS";
		}
	}
}
