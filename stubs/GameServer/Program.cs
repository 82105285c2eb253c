// Stand-in for the game's login and map servers, started from the command line:
//   GameServer PORT [SCENARIO]
// SCENARIO: a request's protocol id (a ProtocolID name or number) at the start of a line, then its
// replies on the lines below, each indented: a protocol class name, a space, and its text form, or a bare
// ProtocolID name that has no class (A2C_CheckContinueCode, A2C_NoAccount): that id with no body.
// Blank lines and lines starting with '#' are skipped.
using System;
using System.IO;
using System.Threading;
using TELRELIN.Network;

public static class Program
{
	public static void Main( string[] args )
	{
		GameServerStandIn server = new GameServerStandIn();
		if( args.Length > 1 )
			server.LoadScenario( File.ReadAllLines( args[1] ) );
		Console.WriteLine( "game server stand-in on 127.0.0.1:" + server.Start( int.Parse( args[0] ) ) );
		Thread.Sleep( Timeout.Infinite );
	}
}
