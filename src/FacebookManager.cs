using UnityEngine;
using System.Collections.Generic;

/// <summary>Which FacebookManager request a callback answers.</summary>
public enum FBCallbackType
{
	LOGIN,
	PUBLISH_POST,
}

public enum FBCallbackState
{
	SUCCESS,
	FAILED,
}

/// <summary>
/// Shares to Facebook through the Facebook SDK: logs in with the permissions asked for, then posts a
/// screenshot to the player's photos. Every request answers through the delegate set with SetFBDelegate.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public delegate void FBDelegate(FBCallbackType type, FBCallbackState state, string message);

	private const string PHOTO_MESSAGE = "Look at my progress!";

	private static FacebookManager m_instance = null;

	/// <summary>Made on first use, on its own object that is kept across level loads. Starts the SDK, which
	/// picks up a login kept from an earlier run.</summary>
	public static FacebookManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject("FacebookManager");
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<FacebookManager>();
			}
			return m_instance;
		}
	}

	private FBDelegate m_delegate = null;

	void Awake()
	{
		FB.Init(null);
	}

	public void SetFBDelegate(FBDelegate fbDelegate)
	{
		m_delegate = fbDelegate;
	}

	/// <summary>Logs in asking for the comma-separated permissions (the caller never asks for a relogin).
	/// Answers LOGIN.</summary>
	public void CallFBLogin(string permissions, bool isRelogin)
	{
		FB.Login(permissions, delegate(FBResult result) {
			bool success = string.IsNullOrEmpty(result.Error) && FB.IsLoggedIn;
			_Callback(FBCallbackType.LOGIN, success ? FBCallbackState.SUCCESS : FBCallbackState.FAILED,
				success ? result.Text : result.Error);
		});
	}

	/// <summary>Posts the screenshot as a photo. Answers PUBLISH_POST with the post's id.</summary>
	public void CallFBPublishWithScreenshot(Texture2D screenshot)
	{
		if (screenshot == null)
		{
			_Callback(FBCallbackType.PUBLISH_POST, FBCallbackState.FAILED, "No screenshot");
			return;
		}

		WWWForm form = new WWWForm();
		form.AddBinaryData("image", screenshot.EncodeToPNG(), "screenshot.png");
		form.AddField("message", PHOTO_MESSAGE);

		FB.API("me/photos", Facebook.HttpMethod.POST, delegate(FBResult result) {
			if (!string.IsNullOrEmpty(result.Error))
			{
				_Callback(FBCallbackType.PUBLISH_POST, FBCallbackState.FAILED, result.Error);
				return;
			}

			Dictionary<string, object> json = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (json == null || !json.ContainsKey("id"))
			{
				_Callback(FBCallbackType.PUBLISH_POST, FBCallbackState.FAILED, result.Text);
				return;
			}

			_Callback(FBCallbackType.PUBLISH_POST, FBCallbackState.SUCCESS, json["id"].ToString());
		}, form);
	}

	private void _Callback(FBCallbackType type, FBCallbackState state, string message)
	{
		if (m_delegate != null)
		{
			m_delegate(type, state, message);
		}
	}
}
