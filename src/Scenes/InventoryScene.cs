using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The items and coffees the cafe owns: ([int selectedIndex]).
/// </summary>
public class InventoryScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.InventoryRoot; }
	}
}
