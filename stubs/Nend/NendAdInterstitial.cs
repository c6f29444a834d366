// Stand-in for the Nend ad SDK's interstitial. No ad network is here: showing is logged, and
// Finish shows the closing ad and ends the app, as the SDK's finish ad does.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitial
	{
		public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

		public void Show() { Debug.Log("Nend: interstitial shown"); }

		public void Finish()
		{
			Debug.Log("Nend: closing interstitial shown");
			Application.Quit();
		}
	}
}
