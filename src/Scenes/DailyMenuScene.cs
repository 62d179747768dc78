using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Says the day's gift was taken.
/// </summary>
public class DailyMenuScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.DailyMenuRoot; }
	}
}
