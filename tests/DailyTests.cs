/*
 * Checks the daily jobs reached through the cafe menu's daily button. A loopback HTTP server acts
 * as both the game's internet check and its news address. Server picks a free port, but requests
 * get answers only after Listen. A server that never listens therefore makes the game see no
 * connection. _StartInCafe prepares a save past the tutorial and restarts with the server's URLs.
 * _Wealth takes a snapshot of coins, gems and coffee counts, so that a reward shows up as the one
 * entry that changed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using Xunit;

/// The daily jobs from the cafe menu: the gacha roll, the 15-day gift, the daily menu and the news,
/// with a local HTTP listener as the internet check and the news address.
[Collection( "Player" )]
public class DailyTests
{
	private const string DAILY_BUTTON = "menu popup/info root/daily button";
	private const string GACHA = "GachaScene/Gacha Root(Clone)/";
	private const string DAILY = "DailyScene/Daily Root(Clone)/";

	/// Answers "/news" with News and anything else with "ok", on 127.0.0.1 at a free port.
	private sealed class Server : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		public readonly string Url;
		public string News = string.Empty;

		public Server()
		{
			TcpListener tcp = new TcpListener( IPAddress.Loopback, 0 );
			tcp.Start();
			// Port 0 lets the system pick a free port. The TcpListener is stopped at once so the
			// HttpListener can use that port. The prefix ends in "/", as HttpListener requires.
			Url = "http://127.0.0.1:" + ( ( IPEndPoint )tcp.LocalEndpoint ).Port + "/";
			tcp.Stop();
			m_listener.Prefixes.Add( Url );
		}

		public void Listen()
		{
			m_listener.Start();
			Task.Run( async () =>
			{
				while( true )
				{
					HttpListenerContext c;
					// GetContextAsync throws once Dispose closes the listener, which ends the loop
					// instead of leaving the task waiting.
					try { c = await m_listener.GetContextAsync(); }
					catch( Exception ) { return; }
					// News is read when each request arrives, so a test can set it after Listen.
					byte[] body = Encoding.UTF8.GetBytes( c.Request.Url.AbsolutePath == "/news" ? News : "ok" );
					c.Response.OutputStream.Write( body, 0, body.Length );
					c.Response.Close();
				}
			} );
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}

	/// A save past the tutorial (setup changes it first), started with the server's URLs.
	private static string _StartInCafe( Server server, Action setup = null )
	{
		string dataDir = GameRun.StartInCafe( setup );
		// The starts inside StartInCafe use the default URLs. This second start on the same folder
		// is what points the game at the server.
		GameRun.Start( dataDir, server.Url, server.Url + "news" );
		return dataDir;
	}

	private static void _OpenDaily()
	{
		GameRun.Tap( "menu button" );
		GameRun.Tap( DAILY_BUTTON );
	}

	private static int _HasReceivedDaily()
	{
		return DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY );
	}

	/// Coins, gems, then each coffee's count.
	private static List<int> _Wealth()
	{
		List<int> wealth = new List<int>();
		// Coins and gems are stored as SecureInt and converted to int through it.
		wealth.Add( ( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ) );
		wealth.Add( ( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
		foreach( Coffee coffee in GameManager.Instance.GetCafe.CoffeeList )
		{
			wealth.Add( coffee.Count );
		}
		return wealth;
	}

	[Fact]
	public void DueGachaRollWithASeedAddsItsRewardAndSavesTheDailyFlag()
	{
		using( Server server = new Server() )
		{
			server.Listen();
			// Completing the daily rewards in setup is what makes the daily button lead to the
			// gacha.
			string dataDir = _StartInCafe( server, () => DataManager.Instance.CompleteDailyRewards() );
			_OpenDaily();
			Assert.IsType<GachaScene>( SceneManager.Instance.CurrentScene );

			List<int> before = _Wealth();
			GameRun.Tap( "knob" );
			// Four seconds covers the roll before the result popup is read.
			Player.Wait( 4f );
			string prize = GameRun.Text( GACHA + "MIDDLE_CENTER/resultPopup/prizeLabel" );
			GameRun.Tap( "hiddenLabels/ok button" );
			Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

			List<int> after = _Wealth();
			int changed = 0;
			for( int i = 0; i < after.Count; ++i )
			{
				if( after[i] != before[i] )
				{
					++changed;
					// After " x " is removed, the label must be exactly the gained amount; for a
					// gain of 50 the label is " x 50".
					Assert.Equal( prize.Replace( " x ", string.Empty ), ( after[i] - before[i] ).ToString() );
				}
			}
			// Exactly one entry may change, so a roll that granted two rewards would fail here.
			Assert.Equal( 1, changed );
			Assert.Equal( 1, _HasReceivedDaily() );

			// The restart reloads from disk, which shows that the reward and the flag were saved
			// and not only held in memory.
			GameRun.Start( dataDir );
			Assert.Equal( after, _Wealth() );
			Assert.Equal( 1, _HasReceivedDaily() );
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void OfflineGachaOkShowsThePopupAndSavesNothing()
	{
		using( Server server = new Server() ) // never listens
		{
			string dataDir = _StartInCafe( server, () => DataManager.Instance.CompleteDailyRewards() );
			string saveFile = Path.Combine( dataDir, "savedata.json" );
			_OpenDaily();
			// The save text is read before the ok tap, so any write caused by the offline ok would
			// show up as a difference.
			string saved = File.ReadAllText( saveFile );
			GameRun.Tap( "hiddenLabels/ok button" );

			Assert.IsType<GachaScene>( SceneManager.Instance.CurrentScene );
			Assert.NotNull( GameObject.Find( GACHA + "MIDDLE_CENTER/no internet" ) );
			Assert.Equal( saved, File.ReadAllText( saveFile ) );
			Assert.Equal( 0, _HasReceivedDaily() );
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void DailyGiftCountsOnceAndTheFifteenthUpgradesTheCafe()
	{
		using( Server server = new Server() )
		{
			server.Listen();
			// With 14 days already counted, opening the daily makes the fifteenth.
			_StartInCafe( server, () => PlayerPrefs.SetInt( "dailyGiftDays", 14 ) );
			_OpenDaily();
			Assert.Equal( "15 / 15", GameRun.Text( DAILY + "MIDDLE_CENTER/days" ) );
			Assert.True( ( bool )DataManager.Instance.Get( DataManager.DataID.HasUpgradedCafe ) );
			Assert.True( DataManager.Instance.HasCompletedDailyRewards );
			Assert.Equal( 1, _HasReceivedDaily() );

			GameRun.Tap( DAILY + "UPPER_LEFT/back button" );
			GameRun.Tap( DAILY_BUTTON ); // taken today: the gacha's popup, no count
			Assert.IsType<GenericScene>( SceneManager.Instance.CurrentScene );
			// The counter is back to 0 after the fifteenth gift.
			Assert.Equal( 0, PlayerPrefs.GetInt( "dailyGiftDays" ) );
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void DayAlreadyRewardedOpensTheDailyMenu()
	{
		using( Server server = new Server() )
		{
			server.Listen();
			_StartInCafe( server, () => DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, true ) );
			// Set after the start, since every GameRun.Start resets GameParam's statics.
			GameParam.IsNewDayRewards = false;
			_OpenDaily();
			Assert.IsType<DailyMenuScene>( SceneManager.Instance.CurrentScene );
			Assert.Equal( LocalizationText.s_main["DAILY8"][1], GameRun.Text( "DailyMenuScene/Daily Menu Root(Clone)/MIDDLE_CENTER/text" ) );
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void NewNewsAddressTurnsTheMailIconNewAndOpeningTheNewsClearsIt()
	{
		List<string> output = new List<string>();
		Action<string> oldOutput = Player.Output;
		try
		{
			using( Server server = new Server() )
			{
				server.Listen();
				server.News = server.Url + "post/1";
				// The news is looked for on a new day.
				string dataDir = GameRun.StartInCafe();
				// The stored date is moved a day back so the restart below counts as a new day.
				DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, DateTime.Now.AddDays( -1 ).ToString() );
				GameRun.Start( dataDir, server.Url, server.Url + "news" );
				GameRun.Tap( "menu button" );
				Assert.Equal( "Source/UI/Menu/mail_new", _MailIcon() );

				Player.Output = output.Add;
				GameRun.Tap( "news button" );
				// The news server returns this address as its body, and the news button opens it.
				Assert.Contains( "open URL: " + server.News, output );
				Player.Back();
				Player.Wait( 1f );
				Assert.Equal( "Source/UI/Menu/mail", _MailIcon() );
			}
		}
		finally
		{
			Player.Output = oldOutput;
		}
		Assert.Empty( Player.Errors );
	}

	private static string _MailIcon()
	{
		return GameObject.Find( "GameScene/Game Root(Clone)/menu popup/LOWER_LEFT/news button" ).GetComponent<SVGRenderer>().vectorGraphics.name;
	}

	[Fact]
	public void WithNoAdReadyTheMenuKeepsTheAdButtonHidden()
	{
		GameRun.StartInCafe();
		GameRun.Tap( "menu button" );
		Assert.NotNull( GameObject.Find( "GameScene/Game Root(Clone)/menu popup/LOWER_LEFT/news button" ) );
		// The news button being found proves the menu is open, so the missing ad button is
		// meaningful.
		Assert.Null( GameObject.Find( "GameScene/Game Root(Clone)/menu popup/LOWER_RIGHT/ad button" ) );
		Assert.Empty( Player.Errors );
	}
}
