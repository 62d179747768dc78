using UnityEngine;
using Twitter;

namespace Twitter
{
	/// <summary>Which TwitterManager request a callback answers.</summary>
	public enum TwitterCallbackType
	{
		SHOW_AUTH_POPUP,
		LOGIN_USING_PIN,
		UPLOAD_MEDIA,
		TWEET,
	}

	public enum TwitterCallbackState
	{
		SUCCESS,
		FAILED,
	}
}

/// <summary>
/// Shares to Twitter through the Twitter plug-in with PIN sign-in: authentication opens the authorize page,
/// the player types the PIN shown there, and the account's tokens then upload a screenshot and tweet it.
/// Every request answers through the callback set with SetTwitterCallback.
/// </summary>
public class TwitterManager : MonoBehaviour
{
	public delegate void TwitterCallback(TwitterCallbackType type, TwitterCallbackState state, string message);

	private const string CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	private const string CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	private const string AUTHORIZE_URL = "https://api.twitter.com/oauth/authorize?oauth_token=";

	private static TwitterManager m_instance = null;

	/// <summary>Made on first use, on its own object that is kept across level loads.</summary>
	public static TwitterManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject("TwitterManager");
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<TwitterManager>();
			}
			return m_instance;
		}
	}

	private TwitterCallback m_callback = null;
	private RequestTokenResponse m_requestToken = null;
	private AccessTokenResponse m_accessToken = new AccessTokenResponse();

	public string UserID { get { return m_accessToken.UserId; } }
	public string ScreenName { get { return m_accessToken.ScreenName; } }
	public string Token { get { return m_accessToken.Token; } }
	public string TokenSecret { get { return m_accessToken.TokenSecret; } }

	public void SetTwitterCallback(TwitterCallback callback)
	{
		m_callback = callback;
	}

	/// <summary>Account info saved from an earlier login.</summary>
	public void LoadTwitterUserInfo(string userId, string screenName, string token, string tokenSecret)
	{
		m_accessToken.UserId = userId;
		m_accessToken.ScreenName = screenName;
		m_accessToken.Token = token;
		m_accessToken.TokenSecret = tokenSecret;
	}

	public bool HasTwitterUserInfo()
	{
		return !string.IsNullOrEmpty(m_accessToken.UserId) && !string.IsNullOrEmpty(m_accessToken.ScreenName)
			&& !string.IsNullOrEmpty(m_accessToken.Token) && !string.IsNullOrEmpty(m_accessToken.TokenSecret);
	}

	/// <summary>Gets a request token and opens the authorize page, which shows the PIN. Answers SHOW_AUTH_POPUP.</summary>
	public void CallTwitterAuthentication()
	{
		StartCoroutine(API.GetRequestToken(CONSUMER_KEY, CONSUMER_SECRET, delegate(bool success, RequestTokenResponse response) {
			if (!success)
			{
				_Callback(TwitterCallbackType.SHOW_AUTH_POPUP, TwitterCallbackState.FAILED, "Failed to get a request token");
				return;
			}

			m_requestToken = response;
			Application.OpenURL(AUTHORIZE_URL + response.Token);
			_Callback(TwitterCallbackType.SHOW_AUTH_POPUP, TwitterCallbackState.SUCCESS, string.Empty);
		}));
	}

	/// <summary>Signs in with the PIN from the authorize page. Answers LOGIN_USING_PIN; the account is then in UserID etc.</summary>
	public void CallTwitterLogin(string pin)
	{
		if (m_requestToken == null)
		{
			_Callback(TwitterCallbackType.LOGIN_USING_PIN, TwitterCallbackState.FAILED, "No request token");
			return;
		}

		StartCoroutine(API.GetAccessToken(CONSUMER_KEY, CONSUMER_SECRET, m_requestToken.Token, pin, delegate(bool success, AccessTokenResponse response) {
			if (!success)
			{
				_Callback(TwitterCallbackType.LOGIN_USING_PIN, TwitterCallbackState.FAILED, "Failed to log in with the PIN");
				return;
			}

			m_requestToken = null;
			m_accessToken = response;
			_Callback(TwitterCallbackType.LOGIN_USING_PIN, TwitterCallbackState.SUCCESS, string.Empty);
		}));
	}

	/// <summary>Uploads a PNG. Answers UPLOAD_MEDIA with the service's JSON, which holds "media_id_string".</summary>
	public void CallUploadMedia(byte[] png)
	{
		StartCoroutine(API.UploadMedia(png, CONSUMER_KEY, CONSUMER_SECRET, m_accessToken, delegate(bool success, string response) {
			_Callback(TwitterCallbackType.UPLOAD_MEDIA, success ? TwitterCallbackState.SUCCESS : TwitterCallbackState.FAILED,
				success ? response : "Failed to upload media");
		}));
	}

	/// <summary>Tweets the status with the uploaded media attached. Answers TWEET.</summary>
	public void CallPostTweet(string status, string mediaId)
	{
		StartCoroutine(API.PostTweet(status, mediaId, CONSUMER_KEY, CONSUMER_SECRET, m_accessToken, delegate(bool success) {
			_Callback(TwitterCallbackType.TWEET, success ? TwitterCallbackState.SUCCESS : TwitterCallbackState.FAILED,
				success ? string.Empty : "Failed to post tweet");
		}));
	}

	private void _Callback(TwitterCallbackType type, TwitterCallbackState state, string message)
	{
		if (m_callback != null)
		{
			m_callback(type, state, message);
		}
	}
}
