using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// A character's page, or the list of characters met: ([int charIndex[, bool isTutorial]]).
/// </summary>
public class SenpaiScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.SenpaiRoot; }
	}
}
