using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Lists the seated characters to interact with: the seated characters' GameObjects.
/// </summary>
public class InteractionHUD : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.InteractionHUDRoot; }
	}

	/// <summary>
	/// Shows the blush on a seated character.
	/// </summary>
	public static void AddBlush( GameObject obj, int charIndex )
	{
	}
}
