/*
 * Keeps one TCP connection to a server. StartConnect opens it in the background with a timeout,
 * then a receive loop splits the byte stream into length-prefixed frames, and sends write whole
 * frames under a lock. Background work never raises events itself: it enqueues actions that Think
 * runs in order. Lost is the one place that ends a connection, shared by the receive loop, failed
 * sends and CloseConnect.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace TELRELIN.Network
{
	/// <summary>
	/// Result given to Connected: OK when the socket connected, TIMEOUT when timeoutMs passed
	/// first, FAILED when connecting threw.
	/// </summary>
	public enum ConnectedResult
	{
		OK,
		TIMEOUT,
		FAILED,
	}

	public enum NetworkError
	{
		NONE,
		FAILED,
		NOT_CONNECT,
	}

	public class ConnectedEventArgs : EventArgs
	{
		public ConnectedResult result;
	}

	public class BinaryReceivedEventArgs : EventArgs
	{
		public byte[] binary;
	}

	public class DisconnectedEventArgs : EventArgs
	{
	}

	public class ExceptionEventArgs : EventArgs
	{
		public Exception exception;
	}

	/// <summary>
	/// TCP client of a game server. A packet travels as one frame: its length as U32 (BitConverter
	/// order, like BinaryPacker), then the packed protocol (ID first). Connecting and receiving run
	/// in the background; their events are raised only from Think(), on the thread that calls it.
	/// </summary>
	public class TcpEndPoint
	{
		public string m_RemoteConnectingIP;
		public ushort m_RemoteConnectingPort;

		public event EventHandler<ConnectedEventArgs> Connected;
		public event EventHandler<BinaryReceivedEventArgs> BinaryReceived;
		public event EventHandler<DisconnectedEventArgs> Disconnected;
		public event EventHandler<ExceptionEventArgs> Excepted;

		private Socket m_Socket;
		private volatile bool m_IsConnected;
		private ConcurrentQueue<Action> m_Events = new ConcurrentQueue<Action>();
		private object m_SendLock = new object();

		public void StartConnect( string ip, ushort port, int timeoutMs )
		{
			m_RemoteConnectingIP = ip;
			m_RemoteConnectingPort = port;
			Socket socket = new Socket( SocketType.Stream, ProtocolType.Tcp );
			// Each connect replaces m_Socket. Lost ignores any older socket, so a stale receive
			// loop cannot end the new connection.
			m_Socket = socket;
			Task.Run( async () =>
			{
				ConnectedResult result = ConnectedResult.OK;
				try
				{
					Task connect = socket.ConnectAsync( ip, port );
					if( await Task.WhenAny( connect, Task.Delay( timeoutMs ) ) != connect )
						result = ConnectedResult.TIMEOUT;
					else
						await connect;
				}
				catch( Exception )
				{
					result = ConnectedResult.FAILED;
				}
				if( result == ConnectedResult.OK )
					m_IsConnected = true;
				else
					socket.Close();
				// Queued before Receive starts, so Think always raises Connected ahead of any
				// BinaryReceived from this socket.
				m_Events.Enqueue( () => Connected?.Invoke( this, new ConnectedEventArgs { result = result } ) );
				if( result == ConnectedResult.OK )
					await Receive( socket );
			} );
		}

		private async Task Receive( Socket socket )
		{
			Exception error = null;
			try
			{
				byte[] head = new byte[4];
				while( await ReadAll( socket, head ) )
				{
					// The 4-byte head is the body length in BitConverter order. On a little-endian
					// machine, head 10 00 00 00 asks for 16 body bytes, and a length of 0 gives an
					// empty array.
					byte[] binary = new byte[BitConverter.ToUInt32( head, 0 )];
					if( !await ReadAll( socket, binary ) )
						break;
					m_Events.Enqueue( () => BinaryReceived?.Invoke( this, new BinaryReceivedEventArgs { binary = binary } ) );
				}
			}
			catch( Exception e )
			{
				error = e;
			}
			Lost( socket, error );
		}

		private static async Task<bool> ReadAll( Socket socket, byte[] buffer )
		{
			for( int read = 0; read < buffer.Length; )
			{
				// ReceiveAsync may return fewer bytes than asked, so the loop runs until the
				// buffer is full. A result of 0 means the peer closed, and a partly read frame is
				// dropped.
				int n = await socket.ReceiveAsync( new ArraySegment<byte>( buffer, read, buffer.Length - read ), SocketFlags.None );
				if( n == 0 )
					return false;
				read += n;
			}
			return true;
		}

		// Ends the connection once: a close by either side or an error gives one Disconnected.
		private void Lost( Socket socket, Exception error )
		{
			lock( m_Events )
			{
				// Checked and cleared under the lock, so the receive loop and a failing send
				// cannot both get past it.
				if( socket != m_Socket || !m_IsConnected )
					return;
				m_IsConnected = false;
			}
			socket.Close();
			if( error != null )
				m_Events.Enqueue( () => Excepted?.Invoke( this, new ExceptionEventArgs { exception = error } ) );
			m_Events.Enqueue( () => Disconnected?.Invoke( this, new DisconnectedEventArgs() ) );
		}

		/// <summary>
		/// Call regularly from the thread that handles events; actions enqueued while it runs are
		/// raised in the same call.
		/// </summary>
		public void Think()
		{
			Action raise;
			while( m_Events.TryDequeue( out raise ) )
				raise();
		}

		public void CloseConnect()
		{
			Socket socket = m_Socket;
			if( socket == null )
				return;
			Lost( socket, null );
			socket.Close();
		}

		private static byte[] Frame( ProtocolBase protocol )
		{
			protocol.Pack();
			byte[] frame = new byte[4 + protocol.Data.Length];
			BitConverter.GetBytes( (UInt32)protocol.Data.Length ).CopyTo( frame, 0 );
			protocol.Data.CopyTo( frame, 4 );
			return frame;
		}

		private NetworkError Send( Socket socket, byte[] frame )
		{
			try
			{
				// The lock keeps frames from the synchronous and background paths from
				// interleaving on the stream.
				lock( m_SendLock )
					socket.Send( frame );
				return NetworkError.NONE;
			}
			catch( Exception e )
			{
				Lost( socket, e );
				return NetworkError.FAILED;
			}
		}

		public NetworkError SendProtocol( ProtocolBase protocol )
		{
			if( !m_IsConnected )
				return NetworkError.NOT_CONNECT;
			return Send( m_Socket, Frame( protocol ) );
		}

		// Packs now and writes on a background thread; a failed write ends the connection.
		public NetworkError SendProtocolAsync( ProtocolBase protocol )
		{
			if( !m_IsConnected )
				return NetworkError.NOT_CONNECT;
			Socket socket = m_Socket;
			byte[] frame = Frame( protocol );
			// The returned NONE means only that the frame was queued. The background Send's result
			// is dropped, so a failure shows only through Excepted and Disconnected.
			Task.Run( () => Send( socket, frame ) );
			return NetworkError.NONE;
		}
	}
}
