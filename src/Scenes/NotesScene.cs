using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The notes unlocked.
/// </summary>
public class NotesScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.NotesRoot; }
	}
}
