// Stand-in for the StartApp ads SDK: its ad is blank. showAd(listener) displays it and closes it at
// once (listener.adDisplayed() then listener.adHidden()); loadAd() and showAd() only log.
using UnityEngine;

namespace StartApp {
	public static class StartAppWrapper {
		public interface AdDisplayListener {
			void adHidden();
			void adDisplayed();
		}

		public static void loadAd() { Record("loadAd"); }
		public static void showAd() { Record("showAd"); }

		public static void showAd(AdDisplayListener listener) {
			Record("showAd with listener");
			listener.adDisplayed();
			listener.adHidden();
		}

		static void Record(string call) { Debug.Log("StartApp: " + call); }
	}
}
