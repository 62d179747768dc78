using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The CGs unlocked.
/// </summary>
public class CGScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.CGRoot; }
	}
}
