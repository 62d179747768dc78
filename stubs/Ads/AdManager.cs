// Stands in for the studio's ad service wrapper (PRIRORA.Ads.AdManager over an ad network SDK). There is
// no ad network here: the top banner is only a flag, no interstitial ad is ever available, and a fetch
// only counts that it was asked for.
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

		/// <summary>True while the top banner is shown.</summary>
		public bool IsBannerShown { get; private set; }

		/// <summary>How many times an interstitial ad was asked for.</summary>
		public int FetchCount { get; private set; }

		public void ShowBannerTop()
		{
			IsBannerShown = true;
		}

		public void HideBanner()
		{
			IsBannerShown = false;
		}

		public bool IsInterstitialAdAvailable()
		{
			return false;
		}

		public void FetchInterstitialAd()
		{
			++FetchCount;
		}
	}
}
