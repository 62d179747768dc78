using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The daily connection gift.
/// </summary>
public class DailyScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.DailyRoot; }
	}
}
