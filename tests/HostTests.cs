using UnityEngine;
using Xunit;

/// The host API as the console host and the other tests use it.
[Collection( "Player" )]
public class HostTests
{
	[Fact]
	public void HostApiStartsMainAndRunsFrames()
	{
		GameRun.Start( GameRun.NewDataDir() );

		Assert.True( Main.Instance != null );
		Assert.NotNull( GameScene.Instance ); // opened by Main's Start, frames on
		Assert.Empty( Player.Errors );
	}
}
