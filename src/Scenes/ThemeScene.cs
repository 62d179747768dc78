using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Lists the cafe themes and equips one.
/// </summary>
public class ThemeScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.ThemeRoot; }
	}
}
