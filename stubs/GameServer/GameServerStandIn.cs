// Stand-in for the game's login and map servers: listens on loopback, frames packets as TcpEndPoint
// does (U32 length, then the packed protocol), prints each request in its text form and answers a
// request id with the replies its caller defined. It knows no game rules and has no answers of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Network;

public class GameServerStandIn : IDisposable
{
	// Every protocol class of the game, by the ID its constructor sets and by class name.
	public static readonly Dictionary<ProtocolID, Type> TypesByID = new Dictionary<ProtocolID, Type>();
	public static readonly Dictionary<string, Type> TypesByName = new Dictionary<string, Type>();

	static GameServerStandIn()
	{
		foreach( Type type in typeof( ProtocolBase ).Assembly.GetTypes().Where( t => t.IsSubclassOf( typeof( ProtocolBase ) ) && !t.IsAbstract && t.GetConstructor( Type.EmptyTypes ) != null ) )
		{
			TypesByName[type.Name] = type;
			TypesByID.TryAdd( ( (ProtocolBase)Activator.CreateInstance( type ) ).ID, type );
		}
	}

	private TcpListener m_Listener;
	private Dictionary<ProtocolID, ProtocolBase[]> m_Replies = new Dictionary<ProtocolID, ProtocolBase[]>();
	private List<ProtocolBase> m_Received = new List<ProtocolBase>();
	private List<Socket> m_Clients = new List<Socket>();

	public int Port { get; private set; }

	// The requests received so far, each unpacked by its own protocol class.
	public ProtocolBase[] Received
	{
		get { lock( m_Received ) return m_Received.ToArray(); }
	}

	// Port 0 takes a free port; Port tells which.
	public int Start( int port = 0 )
	{
		m_Listener = new TcpListener( IPAddress.Loopback, port );
		m_Listener.Start();
		Port = ( (IPEndPoint)m_Listener.LocalEndpoint ).Port;
		new Thread( Accept ) { IsBackground = true }.Start();
		return Port;
	}

	// Each later request with this id is answered with these replies, in this order.
	public void Reply( ProtocolID request, params ProtocolBase[] replies )
	{
		lock( m_Replies ) m_Replies[request] = replies;
	}

	// Sends these to every open connection unasked, as the server pushes its updates.
	public void Push( params ProtocolBase[] protocols )
	{
		lock( m_Clients )
			foreach( Socket client in m_Clients.Where( c => c.Connected ) )
				Send( client, protocols );
	}

	// Ends every open connection, as a server that drops its clients does.
	public void Drop()
	{
		lock( m_Clients )
		{
			foreach( Socket client in m_Clients )
				try { client.Shutdown( SocketShutdown.Both ); } catch( ObjectDisposedException ) { }
			m_Clients.Clear();
		}
	}

	// A scenario (see Program.cs): a request id at the start of a line, then its replies on indented lines.
	public void LoadScenario( string[] lines )
	{
		ProtocolID request = 0;
		List<ProtocolBase> replies = null;
		foreach( string line in lines )
		{
			if( line.Trim().Length == 0 || line.TrimStart().StartsWith( "#" ) )
				continue;
			if( char.IsWhiteSpace( line[0] ) )
			{
				replies.Add( GameServerStandIn.ParseProtocol( line.TrimStart() ) );
				continue;
			}
			if( replies != null )
				Reply( request, replies.ToArray() );
			request = Enum.Parse<ProtocolID>( line.Trim() );
			replies = new List<ProtocolBase>();
		}
		if( replies != null )
			Reply( request, replies.ToArray() );
	}

	// Text form: the class name, a space, then the protocol's own text form (its ToString);
	// a bare protocol id name (one with no class, as A2C_NoAccount) is a message of that id with no body.
	public static ProtocolBase ParseProtocol( string line )
	{
		int space = line.IndexOf( ' ' );
		string name = space < 0 ? line : line.Substring( 0, space );
		if( space < 0 && !TypesByName.ContainsKey( name ) )
			return new ProtocolBase { ID = Enum.Parse<ProtocolID>( name ) };
		ProtocolBase protocol = (ProtocolBase)Activator.CreateInstance( TypesByName[name] );
		if( !protocol.Parse( space < 0 ? string.Empty : line.Substring( space + 1 ) ) )
			throw new FormatException( "not a " + protocol.GetType().Name + ": " + line );
		return protocol;
	}

	public static string TextOf( ProtocolBase protocol )
	{
		return protocol.GetType() == typeof( ProtocolBase ) ? protocol.ID.ToString() : protocol.GetType().Name + " " + protocol.ToString();
	}

	private void Accept()
	{
		try
		{
			while( true )
			{
				Socket client = m_Listener.AcceptSocket();
				lock( m_Clients ) m_Clients.Add( client );
				new Thread( () => Serve( client ) ) { IsBackground = true }.Start();
			}
		}
		catch( SocketException ) { }
		catch( ObjectDisposedException ) { }
		catch( InvalidOperationException ) { }
	}

	private void Serve( Socket client )
	{
		try
		{
			using( client )
			{
				byte[] head = new byte[4];
				while( ReadAll( client, head ) )
				{
					byte[] binary = new byte[BitConverter.ToUInt32( head, 0 )];
					if( !ReadAll( client, binary ) )
						break;
					ProtocolBase request = Unpack( binary );
					Console.WriteLine( "<- " + ( request.GetType() == typeof( ProtocolBase ) ? request.ID + " (no class)" : TextOf( request ) ) );
					lock( m_Received ) m_Received.Add( request );
					ProtocolBase[] replies;
					lock( m_Replies ) m_Replies.TryGetValue( request.ID, out replies );
					Send( client, replies ?? new ProtocolBase[0] );
				}
			}
		}
		catch( SocketException ) { }
	}

	private static void Send( Socket client, ProtocolBase[] protocols )
	{
		lock( client )
			foreach( ProtocolBase reply in protocols )
			{
				Console.WriteLine( "-> " + TextOf( reply ) );
				reply.Pack();
				client.Send( BitConverter.GetBytes( (UInt32)reply.Data.Length ).Concat( reply.Data ).ToArray() );
			}
	}

	private static ProtocolBase Unpack( byte[] binary )
	{
		Type type;
		ProtocolBase protocol = TypesByID.TryGetValue( ProtocolBase.UnpackProtocolID( binary ), out type ) ? (ProtocolBase)Activator.CreateInstance( type ) : new ProtocolBase();
		protocol.Unpack( binary );
		protocol.Data = binary;
		return protocol;
	}

	private static bool ReadAll( Socket socket, byte[] buffer )
	{
		for( int read = 0; read < buffer.Length; )
		{
			int n = socket.Receive( buffer, read, buffer.Length - read, SocketFlags.None );
			if( n == 0 )
				return false;
			read += n;
		}
		return true;
	}

	public void Dispose()
	{
		m_Listener.Stop();
	}
}
