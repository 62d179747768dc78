// Stands in for the Facebook SDK for Unity (v6-style static FB, FBResult, Facebook.HttpMethod and
// Facebook.MiniJSON). No network: a login is granted whenever it is asked for (as a sign-in service would
// after the player agrees) and kept in PlayerPrefs like the SDK's access token; a photo posted to
// "me/photos" is stored as numbered files in <Application.persistentDataPath>/facebook/ and answered with
// JSON holding its id. Answers arrive on a later frame, as from the service.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a login or Graph API call: Text is the JSON reply, Error is null on success.</summary>
public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	private const string PREFS_SCOPE_KEY = "FB.GrantedScope";

	private static List<string> m_grantedScope = null;
	private static FBRunner m_runner = null;

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get { return m_grantedScope != null; } }

	/// <summary>Picks up a login kept from an earlier run.</summary>
	public static void Init(InitDelegate onInitComplete)
	{
		m_grantedScope = PlayerPrefs.HasKey(PREFS_SCOPE_KEY) ? _SplitScope(PlayerPrefs.GetString(PREFS_SCOPE_KEY)) : null;
		IsInitialized = true;

		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	/// <summary>scope: comma-separated permissions. The login is granted with all of them.</summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		List<string> granted = _SplitScope(scope);
		_Answer(callback, delegate() {
			if (!IsInitialized)
			{
				return new FBResult(null, "FB.Init has not been called");
			}

			m_grantedScope = granted;
			PlayerPrefs.SetString(PREFS_SCOPE_KEY, string.Join(",", granted));
			PlayerPrefs.Save();

			return new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "is_logged_in", true },
				{ "granted_permissions", granted } }));
		});
	}

	/// <summary>Only POST "me/photos" (form fields "image" and "message") is served.</summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		string path = (query ?? string.Empty).TrimStart('/');
		byte[] image = null;
		string message = null;
		if (formData != null)
		{
			formData.Files.TryGetValue("image", out image);
			formData.Fields.TryGetValue("message", out message);
		}

		_Answer(callback, delegate() {
			if (!IsLoggedIn)
			{
				return new FBResult(null, "An active access token must be used");
			}
			if (path != "me/photos" || method != Facebook.HttpMethod.POST)
			{
				return new FBResult(null, "Unsupported request: " + method + " " + query);
			}
			if (!m_grantedScope.Contains("publish_actions"))
			{
				return new FBResult(null, "(#200) Requires publish_actions permission");
			}
			if (image == null || image.Length == 0)
			{
				return new FBResult(null, "(#324) Requires upload file");
			}

			string folder = Path.Combine(Application.persistentDataPath, "facebook");
			Directory.CreateDirectory(folder);
			int number = 1;
			while (File.Exists(Path.Combine(folder, "photo_" + number + ".png")))
			{
				++number;
			}
			File.WriteAllBytes(Path.Combine(folder, "photo_" + number + ".png"), image);
			File.WriteAllText(Path.Combine(folder, "photo_" + number + ".txt"), message ?? string.Empty);

			return new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", number.ToString() } }));
		});
	}

	private static List<string> _SplitScope(string scope)
	{
		List<string> list = new List<string>();
		foreach (string s in (scope ?? string.Empty).Split(','))
		{
			if (s.Trim().Length > 0)
			{
				list.Add(s.Trim());
			}
		}
		return list;
	}

	/// <summary>Works out the answer and calls back on the next frame.</summary>
	private static void _Answer(FacebookDelegate callback, System.Func<FBResult> work)
	{
		if (m_runner == null)
		{
			GameObject obj = new GameObject("UnityFacebookSDKPlugin");
			Object.DontDestroyOnLoad(obj);
			m_runner = obj.AddComponent<FBRunner>();
		}
		m_runner.StartCoroutine(_AnswerNextFrame(callback, work));
	}

	private static IEnumerator _AnswerNextFrame(FacebookDelegate callback, System.Func<FBResult> work)
	{
		yield return null;

		FBResult result = work();
		if (callback != null)
		{
			callback(result);
		}
	}
}

/// <summary>The SDK's own object, which runs its replies.</summary>
internal class FBRunner : MonoBehaviour
{
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>JSON text to Dictionary&lt;string,object&gt; / List&lt;object&gt; / string / long /
		/// double / bool / null, as MiniJSON gives. Bad JSON gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return _Convert(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object _Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dic = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dic[p.Name] = _Convert(p.Value);
					}
					return dic;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(_Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
