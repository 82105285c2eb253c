using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
	public class NetworkTests
	{
		// Nested DB arrays: rivals (DB_PVP_DATA[]) each holding a team (DB_HERO_DATA[]) of heroes
		// with their explore record, beside long/uint/string arrays, negative and float values.
		static M2C_GetRivals Rivals()
		{
			// uniqID is wider than 32 bits, and playerID and skill_exp are negative, so dropping
			// high bits or the sign would change the packed bytes.
			DB_HERO_DATA hero = new DB_HERO_DATA { uniqID = 0x123456789AL, playerID = -5, heroID = 1001, level = 30, exp = 99, skill_exp = -1, rank = 2 };
			hero.Explore.ExploreID = 7;
			hero.Explore.EndTime = 638505000000000000L;
			M2C_GetRivals m = new M2C_GetRivals();
			m.Self.Name = "Me";
			m.Self.Leader = hero;
			m.Rivals = new DB_PVP_DATA[]
			{
				new DB_PVP_DATA { InviteID = "inv1", Name = "Ann", Level = 12, Score = 340, DefPower = 1234.5f, AtkTeamIDs = new long[] { 1, -2, 3 },
					DefTeams = new DB_HERO_DATA[] { hero, new DB_HERO_DATA { heroID = 1002 } }, Rivals = new string[] { "a", "b" }, Awards = new uint[] { 0xffffffff } },
				new DB_PVP_DATA { Name = "Bob" },
			};
			return m;
		}

		/// <summary>
		/// Messages are compared by what Pack writes into Data, so two messages count as equal
		/// exactly when they pack identically.
		/// </summary>
		static byte[] Bytes( ProtocolBase protocol )
		{
			protocol.Pack();
			return protocol.Data;
		}

		static void Pump( TcpEndPoint net, Func<bool> done )
		{
			// Calls Think every 10 ms until done holds or ten seconds pass. A timeout does not
			// fail here; the asserts after the call report it.
			for( DateTime end = DateTime.Now.AddSeconds( 10 ); !done() && DateTime.Now < end; Thread.Sleep( 10 ) )
				net.Think();
		}

		[Fact]
		public void MessageWithNestedArraysGoesToTheServerAndBackEqual()
		{
			using( GameServerStandIn server = new GameServerStandIn() )
			{
				server.Start();
				server.Reply( ProtocolID.M2C_GetRivals, Rivals() );
				TcpEndPoint net = new TcpEndPoint();
				byte[] back = null;
				// The request is sent from the Connected handler, so it goes out only once the
				// connection is up.
				net.Connected += ( s, e ) => net.SendProtocol( Rivals() );
				net.BinaryReceived += ( s, e ) => back = e.binary;
				net.StartConnect( "127.0.0.1", (ushort)server.Port, 2000 );
				Pump( net, () => back != null );

				Assert.Equal( Bytes( Rivals() ), Bytes( server.Received[0] ) );
				Assert.Equal( Bytes( Rivals() ), Bytes( M2C_GetRivals.Load( back ) ) );
			}
		}

		[Fact]
		public void TextFormParsesBackToAnEqualMessage()
		{
			Assert.Equal( Bytes( Rivals() ), Bytes( M2C_GetRivals.Load( Rivals().ToString() ) ) );
		}

		[Fact]
		public void ConnectToAPortNobodyListensOnIsNotOK()
		{
			// The OS picks a free port, which is released at once, so nothing should be listening
			// when the connect runs.
			TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
			probe.Stop();
			TcpEndPoint net = new TcpEndPoint();
			ConnectedResult? result = null;
			net.Connected += ( s, e ) => result = e.result;
			net.StartConnect( "127.0.0.1", (ushort)port, 2000 );
			Pump( net, () => result != null );

			Assert.NotNull( result );
			Assert.NotEqual( ConnectedResult.OK, result );
		}
	}
}
