// Stands in for the studio's ad service wrapper (PRIRORA.Ads.AdManager over an ad network SDK). There is
// no ad network here: no banner shows, no interstitial ad is ever available, and a fetch finds none.
namespace PRIRORA.Ads
{
	public class AdManager
	{
		private static AdManager m_instance = null;

		/// <summary>Created on first use.</summary>
		public static AdManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new AdManager();
				}
				return m_instance;
			}
		}

		public void ShowBannerTop()
		{
		}

		public void HideBanner()
		{
		}

		public bool IsInterstitialAdAvailable()
		{
			return false;
		}

		public void FetchInterstitialAd()
		{
		}
	}
}
