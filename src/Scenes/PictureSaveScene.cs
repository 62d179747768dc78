using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Takes a picture of the cafe.
/// </summary>
public class PictureSaveScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.PictureSaveRoot; }
	}
}
