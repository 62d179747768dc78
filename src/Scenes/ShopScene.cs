using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Sells items and coffees: ([int selectedIndex]).
/// </summary>
public class ShopScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.ShopRoot; }
	}
}
