using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Backs up the save file to the player's Google Drive and restores it from there, signing in first
/// when needed. Each request answers once through its callback with the result and a message to show.
/// </summary>
public class GoogleDriveManager : MonoBehaviour
{
	public delegate void GoogleDriveCallback(bool isSuccess, string message);

	private const string CLIENT_ID = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";

	private static GoogleDriveManager m_instance = null;

	/// <summary>Made on first use, on its own object that is kept across level loads.</summary>
	public static GoogleDriveManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject obj = new GameObject("GoogleDriveManager");
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<GoogleDriveManager>();
			}
			return m_instance;
		}
	}

	private GoogleDrive m_drive = null;

	void Awake()
	{
		m_drive = new GoogleDrive();
		m_drive.ClientID = CLIENT_ID;
		m_drive.ClientSecret = string.Empty;
	}

	/// <summary>Sends the current save file to the drive.</summary>
	public void UploadData(GoogleDriveCallback callback)
	{
		StartCoroutine(_UploadData(callback));
	}

	/// <summary>Fetches the save file from the drive and makes it the save on this device. The game has to
	/// restart to load it.</summary>
	public void DownloadData(GoogleDriveCallback callback)
	{
		StartCoroutine(_DownloadData(callback));
	}

	/// <summary>Forgets the signed-in account: the next request signs in again.</summary>
	public void ResetGoogleDrive()
	{
		StartCoroutine(m_drive.Unauthorize());
	}

	private IEnumerator _UploadData(GoogleDriveCallback callback)
	{
		yield return StartCoroutine(_SignIn());
		if (!_IsReady(callback))
		{
			yield break;
		}

		// The backup is what is on the device, so the progress is written there first.
		DataManager.Instance.SaveToDevice();

		string path = DataManager.Instance.SaveFilePath;
		if (!File.Exists(path))
		{
			callback(false, "找不到保存資料。");
			yield break;
		}

		string error = null;
		yield return StartCoroutine(m_drive.UploadFile(Path.GetFileName(path), File.ReadAllBytes(path), delegate(string e) {
			error = e;
		}));

		if (error != null)
		{
			Debug.Log("Google Drive upload failed: " + error);
			callback(false, "保存資料備份失敗，請再試一次。");
			yield break;
		}

		callback(true, string.Empty);
	}

	private IEnumerator _DownloadData(GoogleDriveCallback callback)
	{
		yield return StartCoroutine(_SignIn());
		if (!_IsReady(callback))
		{
			yield break;
		}

		string path = DataManager.Instance.SaveFilePath;
		byte[] data = null;
		string error = null;
		yield return StartCoroutine(m_drive.DownloadFile(Path.GetFileName(path), delegate(byte[] d, string e) {
			data = d;
			error = e;
		}));

		if (data == null)
		{
			Debug.Log("Google Drive download failed: " + error);
			callback(false, "找不到備份的保存資料。");
			yield break;
		}

		DataManager.Instance.ReplaceSaveFile(data);
		callback(true, string.Empty);
	}

	private IEnumerator _SignIn()
	{
		if (!m_drive.IsAuthorized)
		{
			yield return StartCoroutine(m_drive.Authorize());
		}
	}

	/// <summary>Signed in and a save to work with; else answers the callback with what is wrong.</summary>
	private bool _IsReady(GoogleDriveCallback callback)
	{
		if (!m_drive.IsAuthorized)
		{
			callback(false, "無法登入 Google 帳戶，請再試一次。");
			return false;
		}
		if (DataManager.Instance == null)
		{
			callback(false, "找不到保存資料。");
			return false;
		}
		return true;
	}
}
