// Stands in for the Twitter plug-in for Unity (namespace Twitter: Twitter.API coroutines, token responses
// and callback delegates), doing PIN-based OAuth. No network: asking for a request token issues a random
// PIN and prints it on the host's output (as the authorize page would show it to the player); an access
// token is given only for that PIN. Issued accounts, uploaded media (PNG) and tweets are kept in
// <Application.persistentDataPath>/twitter/. Each answer comes on a later frame, as from the service.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token;
	}

	public class AccessTokenResponse
	{
		public string Token;
		public string TokenSecret;
		public string UserId;
		public string ScreenName;
	}

	public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
	public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
	/// <summary>response: the service's JSON reply, with "media_id_string" on success.</summary>
	public delegate void UploadMediaCallback(bool success, string response);
	public delegate void PostTweetCallback(bool success);

	public static class API
	{
		private const string SCREEN_NAME = "player";
		private const string ACCOUNTS_FILE = "accounts.txt";

		/// <summary>Request token -> the PIN issued with it.</summary>
		private static Dictionary<string, string> m_pendingPins = new Dictionary<string, string>();
		private static System.Random m_random = new System.Random();

		private static string _Folder()
		{
			string folder = Path.Combine(Application.persistentDataPath, "twitter");
			Directory.CreateDirectory(folder);
			return folder;
		}

		private static string _RandomDigits(int count)
		{
			char[] digits = new char[count];
			for (int i = 0; i < count; ++i)
			{
				digits[i] = (char)('0' + m_random.Next(10));
			}
			return new string(digits);
		}

		private static string _RandomToken()
		{
			byte[] bytes = new byte[16];
			m_random.NextBytes(bytes);
			return System.BitConverter.ToString(bytes).Replace("-", string.Empty).ToLower();
		}

		/// <summary>The screen name of the account these tokens were issued to, or null.</summary>
		private static string _FindAccount(AccessTokenResponse access)
		{
			if (access == null || string.IsNullOrEmpty(access.Token) || string.IsNullOrEmpty(access.TokenSecret))
			{
				return null;
			}

			string path = Path.Combine(_Folder(), ACCOUNTS_FILE);
			if (!File.Exists(path))
			{
				return null;
			}

			foreach (string line in File.ReadAllLines(path))
			{
				// token secret userId screenName
				string[] parts = line.Split(' ');
				if (parts.Length == 4 && parts[0] == access.Token && parts[1] == access.TokenSecret)
				{
					return parts[3];
				}
			}
			return null;
		}

		public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback)
		{
			yield return null;

			if (string.IsNullOrEmpty(consumerKey) || string.IsNullOrEmpty(consumerSecret))
			{
				callback(false, null);
				yield break;
			}

			RequestTokenResponse response = new RequestTokenResponse();
			response.Token = _RandomToken();

			string pin = _RandomDigits(7);
			m_pendingPins[response.Token] = pin;
			Player.Output("twitter PIN: " + pin);

			callback(true, response);
		}

		/// <summary>Succeeds only with the PIN issued for this request token; the token is then used up.</summary>
		public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, AccessTokenCallback callback)
		{
			yield return null;

			string expected;
			if (requestToken == null || !m_pendingPins.TryGetValue(requestToken, out expected)
				|| pin == null || pin.Trim() != expected)
			{
				callback(false, null);
				yield break;
			}
			m_pendingPins.Remove(requestToken);

			AccessTokenResponse response = new AccessTokenResponse();
			response.UserId = _RandomDigits(10);
			response.ScreenName = SCREEN_NAME;
			response.Token = response.UserId + "-" + _RandomToken();
			response.TokenSecret = _RandomToken();

			File.AppendAllText(Path.Combine(_Folder(), ACCOUNTS_FILE),
				response.Token + " " + response.TokenSecret + " " + response.UserId + " " + response.ScreenName + "\n");

			callback(true, response);
		}

		/// <summary>Stores the PNG as media_N.png and answers {"media_id_string":"N"}.</summary>
		public static IEnumerator UploadMedia(byte[] media, string consumerKey, string consumerSecret, AccessTokenResponse access, UploadMediaCallback callback)
		{
			yield return null;

			if (_FindAccount(access) == null || media == null || media.Length == 0)
			{
				callback(false, null);
				yield break;
			}

			string folder = _Folder();
			int number = 1;
			while (File.Exists(Path.Combine(folder, "media_" + number + ".png")))
			{
				++number;
			}
			File.WriteAllBytes(Path.Combine(folder, "media_" + number + ".png"), media);

			callback(true, JsonSerializer.Serialize(new Dictionary<string, string> { { "media_id_string", number.ToString() } }));
		}

		/// <summary>Stores the tweet as tweet_N.txt: the poster, the media id (if any), then the text.</summary>
		public static IEnumerator PostTweet(string text, string mediaId, string consumerKey, string consumerSecret, AccessTokenResponse access, PostTweetCallback callback)
		{
			yield return null;

			string screenName = _FindAccount(access);
			string folder = _Folder();
			if (screenName == null || string.IsNullOrEmpty(text)
				|| (!string.IsNullOrEmpty(mediaId)
					&& (!long.TryParse(mediaId, out long id) || !File.Exists(Path.Combine(folder, "media_" + id + ".png")))))
			{
				callback(false);
				yield break;
			}

			int number = 1;
			while (File.Exists(Path.Combine(folder, "tweet_" + number + ".txt")))
			{
				++number;
			}
			File.WriteAllText(Path.Combine(folder, "tweet_" + number + ".txt"),
				"@" + screenName + "\n" + "media_id_string: " + (mediaId ?? string.Empty) + "\n" + text);

			callback(true);
		}
	}
}
