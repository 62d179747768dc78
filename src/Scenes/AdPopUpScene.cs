using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Offers a reward for watching an ad.
/// </summary>
public class AdPopUpScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.AdPopUpRoot; }
	}
}
