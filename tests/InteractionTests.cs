using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection( "Player" )]
public class InteractionTests
{
	[Fact]
	public void ScratchMakeSave()
	{
		string dir = "/tmp/ia/save1";
		if( System.IO.Directory.Exists( dir ) ) System.IO.Directory.Delete( dir, true );
		GameRun.StartInCafe( () =>
		{
			Cafe cafe = GameManager.Instance.GetCafe;
			cafe.SetItemInArea( 1, cafe.ItemList[43] );
			cafe.SetCoffee( cafe.CoffeeList[0], 0 );
		}, dir );
		for( int i = 0; i < 3; ++i ) GameRun.Start( dir );
		for( int i = 0; i < 20 && !( SceneManager.Instance.CurrentScene is GameScene ); ++i ) { Player.Back(); Player.Wait( 1 ); }
		Console.Error.WriteLine( "TOP " + SceneManager.Instance.CurrentScene.GetType().Name );
		Player.Pause( true );
		Assert.Equal( 4, CharacterManager.Instance.GetCharacterFromIndex( 9 ).InterestLevel );
	}
}
