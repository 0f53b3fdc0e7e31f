// Stand-in of the ad plugin, written for CameraControl: no network and no ad service. A load makes
// one interstitial ready; showing a ready one writes a line, uses it up and raises onAdClosed, as
// if the user closed it at once.
namespace admob {

	public delegate void AdmobEventHandler (string eventName, string msg);

	public class AdmobEvent {

		public const string onAdClosed = "onAdClosed";
	}

	public class Admob {

		private static Admob instance;
		private bool interstitialReady;

		public event AdmobEventHandler interstitialEventHandler;

		public static Admob Instance () {
			if (instance == null) {
				instance = new Admob();
			}
			return instance;
		}

		public void initAdmob (string bannerId, string interstitialId) {
		}

		public void loadInterstitial () {
			interstitialReady = true;
		}

		public bool isInterstitialReady () {
			return interstitialReady;
		}

		public void showInterstitial () {
			if (interstitialReady) {
				interstitialReady = false;
				System.Console.WriteLine("Interstitial ad shown and closed");
				interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
			}
		}
	}
}
