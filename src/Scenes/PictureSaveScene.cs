using System;
using System.IO;
using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Takes a picture of the cafe (GameScene hides its HUD before this opens): once the fade has
/// uncovered the cafe, the screenshot is saved as a PNG in the data folder and the screen closes;
/// the HUD comes back as GameScene unpauses.
/// </summary>
public class PictureSaveScene : ChildScene
{
	private bool m_isTaken = false;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.PictureSaveRoot; }
	}

	protected override void _UpdateScene( float dt )
	{
		if( m_isTaken || !TransitionAnimationManager.HasFinishedAnimation )
		{
			return;
		}
		m_isTaken = true;
		UILib.CreateScreenshot( delegate( Texture2D texture ) {
			string path = Path.Combine( Application.persistentDataPath, "cafe " + DateTime.Now.ToString( "yyyyMMdd-HHmmss" ) + ".png" );
			File.WriteAllBytes( path, texture.EncodeToPNG() );
			_ExitScene();
		} );
	}
}
