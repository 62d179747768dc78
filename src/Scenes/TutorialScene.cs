using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The first-run tutorial's steps, shown on the tutorial root that GameScene passes: (GameObject tutorialRoot).
/// </summary>
public class TutorialScene : Scene
{
	private GameObject m_tutorialObj;

	protected override void _InitializeScene( params object[] param )
	{
		m_tutorialObj = param[0] as GameObject;
	}
}
