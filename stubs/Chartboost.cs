// Stand-in for the Chartboost ad SDK: it shows no ad, it only says that one was asked for.
using System;

namespace ChartboostSDK {

public enum CBLocation { Default }

public static class Chartboost {
	public static void showInterstitial(CBLocation location) {
		Console.WriteLine("ad: interstitial asked for at " + location);
	}
}

}
