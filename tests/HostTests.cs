using System;
using System.IO;
using UnityEngine;
using Xunit;

/// The host API as the console host and the other tests use it.
[Collection( "Player" )]
public class HostTests
{
	[Fact]
	public void HostApiStartsMainAndRunsFrames()
	{
		string dir = Path.Combine( Path.GetTempPath(), "hosttests-" + Guid.NewGuid().ToString( "N" ) );

		Player.Boot( dir, 1, () => { new GameObject( "Main" ).AddComponent<Main>(); } );
		Player.Step( 30 );

		Assert.True( Main.Instance != null );
		Assert.Empty( Player.Errors );
	}
}
