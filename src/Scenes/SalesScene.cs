using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The cafe's sales, collected into coins.
/// </summary>
public class SalesScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.SalesRoot; }
	}
}
