using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Shows a character's note: (int charIndex, bool isNew).
/// </summary>
public class NoteEventScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.NoteEventRoot; }
	}
}
