using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The news.
/// </summary>
public class AnnouncementsScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.AnnouncementsRoot; }
	}

	public delegate void OnCheckedURL();

	/// <summary>
	/// Looks for a newer news post, then calls back.
	/// </summary>
	public static void CheckForNewURL( OnCheckedURL onChecked )
	{
		onChecked();
	}
}
