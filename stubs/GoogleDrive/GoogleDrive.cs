// Stands in for the Google Drive client plug-in for Unity (class GoogleDrive: coroutine calls to sign in,
// sign out, upload and download). No network: the drive is a folder, GoogleDrive.DriveFolder (by default
// "drive" beside Application.persistentDataPath); signing in always succeeds once asked and is kept in
// PlayerPrefs, as the plug-in keeps its token, and printed ("google drive: signed in") through Player.Output.
// Each call takes REPLY_SECONDS of game time, as from the service.
using System.Collections;
using System.IO;
using UnityEngine;

public class GoogleDrive
{
	private const string PREFS_AUTHORIZED_KEY = "GoogleDrive.Authorized";
	private const float REPLY_SECONDS = 1f;

	private static string m_driveFolder = null;

	/// <summary>The folder that plays the drive. Null (the default) means
	/// &lt;Application.persistentDataPath&gt;/../drive, worked out when used.</summary>
	public static string DriveFolder
	{
		get { return m_driveFolder ?? Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..", "drive")); }
		set { m_driveFolder = value; }
	}

	public string ClientID;
	public string ClientSecret;

	/// <summary>Upload: error is null on success. Download: data is null on failure, with the error.</summary>
	public delegate void UploadCallback(string error);
	public delegate void DownloadCallback(byte[] data, string error);

	public bool IsAuthorized
	{
		get { return PlayerPrefs.HasKey(PREFS_AUTHORIZED_KEY) && PlayerPrefs.GetInt(PREFS_AUTHORIZED_KEY) == 1; }
	}

	/// <summary>Signs the player in (they always agree).</summary>
	public IEnumerator Authorize()
	{
		yield return new WaitForSeconds(REPLY_SECONDS);

		PlayerPrefs.SetInt(PREFS_AUTHORIZED_KEY, 1);
		PlayerPrefs.Save();
		Player.Output("google drive: signed in");
	}

	/// <summary>Signs out: the next call needs Authorize again.</summary>
	public IEnumerator Unauthorize()
	{
		yield return new WaitForSeconds(REPLY_SECONDS);

		PlayerPrefs.SetInt(PREFS_AUTHORIZED_KEY, 0);
		PlayerPrefs.Save();
	}

	/// <summary>Stores the data under this title, replacing a file of the same title.</summary>
	public IEnumerator UploadFile(string title, byte[] data, UploadCallback callback)
	{
		yield return new WaitForSeconds(REPLY_SECONDS);

		string error = null;
		if (!IsAuthorized)
		{
			error = "Not authorized";
		}
		else if (!_IsValidTitle(title) || data == null)
		{
			error = "Invalid upload";
		}
		else
		{
			try
			{
				Directory.CreateDirectory(DriveFolder);
				File.WriteAllBytes(Path.Combine(DriveFolder, title), data);
			}
			catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
			{
				error = e.Message;
			}
		}

		callback(error);
	}

	public IEnumerator DownloadFile(string title, DownloadCallback callback)
	{
		yield return new WaitForSeconds(REPLY_SECONDS);

		if (!IsAuthorized)
		{
			callback(null, "Not authorized");
			yield break;
		}

		string path = _IsValidTitle(title) ? Path.Combine(DriveFolder, title) : null;
		if (path == null || !File.Exists(path))
		{
			callback(null, "File not found: " + title);
			yield break;
		}

		byte[] data = null;
		string error = null;
		try
		{
			data = File.ReadAllBytes(path);
		}
		catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
		{
			error = e.Message;
		}
		callback(data, error);
	}

	private static bool _IsValidTitle(string title)
	{
		return !string.IsNullOrEmpty(title) && title == Path.GetFileName(title) && title != "." && title != "..";
	}
}
