/// <summary>
/// Offers coins for watching an ad. GameScene shows its button only while an ad is ready; the
/// stand-in never has one, so this opens and closes without a reward.
/// </summary>
public class AdPopUpScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.AdPopUpRoot; }
	}
}
