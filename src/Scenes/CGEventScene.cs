using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Shows a character's CG: (int charIndex, int type, [int cgNumber]).
/// </summary>
public class CGEventScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.CGEventRoot; }
	}
}
