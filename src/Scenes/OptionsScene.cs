using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The options screen.
/// </summary>
public class OptionsScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.OptionsRoot; }
	}

	/// <summary>
	/// The questions and answers.
	/// </summary>
	public class FAQScene : ChildScene
	{
		protected override PrefabID RootPrefab
		{
			get { return PrefabID.FAQRoot; }
		}
	}
}
