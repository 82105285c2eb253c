/*
 * Converts a message object to bytes or text and back. Pack and Unpack wrap the virtual
 * PackMembers and UnpackMembers, which each message overrides to write and read its fields in one
 * fixed order. The text side chains static readers that each take one value and its comma from a
 * string passed by ref, so a message's DefaultParse consumes its own fields and leaves the rest
 * for the caller. The readers report malformed text by returning false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TELRELIN.Network
{
	/// <summary>
	/// Base of every message. Binary form: the ID as U32 (when packID), then PackMembers. Text form:
	/// each value followed by ',', integers in hex, bools as 1/0, times as "yyyy/MM/dd HH:mm:ss",
	/// a nested protocol as "{...}," and an array as "{" + its elements, each in that form + "}".
	/// </summary>
	public class ProtocolBase
	{
		/// <summary>
		/// Pack(true) writes this first and Unpack(…, true) overwrites it; the A2C messages set it
		/// in their constructors.
		/// </summary>
		public ProtocolID ID;
		/// <summary>
		/// Output of the last Pack: the ID if requested, then the members' bytes.
		/// </summary>
		public byte[] Data;
		/// <summary>
		/// Where the unpacker's index ended after the last Unpack, which is how many bytes of
		/// UnpackData this message took.
		/// </summary>
		public int UnpackedIndex;

		private delegate bool ValueParser<T>( ref string p, ref T value );
		/// <summary>
		/// Matches the numeric types' TryParse(string, NumberStyles, IFormatProvider, out T), so
		/// those methods can be passed in directly.
		/// </summary>
		private delegate bool HexParser<T>( string s, NumberStyles style, IFormatProvider provider, out T value );

		public void Pack()
		{
			this.Pack( true );
		}

		public virtual void Pack( bool packID )
		{
			this.DefaultPack( packID );
		}

		public virtual void DefaultPack( bool packID )
		{
			BinaryPacker p = new BinaryPacker();
			if( packID )
			{
				p.PackU32( (UInt32)this.ID );
			}
			this.PackMembers( ref p );
			this.Data = p.GetBuffer();
		}

		/// <summary>
		/// Subclasses append their fields here, and UnpackMembers must read them back in the same
		/// order.
		/// </summary>
		public virtual void PackMembers( ref BinaryPacker packer )
		{
		}

		public void Unpack( byte[] UnpackData )
		{
			this.Unpack( UnpackData, true );
		}

		public virtual void Unpack( byte[] UnpackData, bool unpackID )
		{
			this.DefaultUnpack( UnpackData, unpackID );
		}

		public virtual void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker p = new BinaryUnpacker( UnpackData );
			if( unpackID )
			{
				this.ID = (ProtocolID)p.GetU32();
			}
			this.UnpackMembers( ref p );
			this.UnpackedIndex = p.Index;
		}

		public virtual void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
		}

		public static ProtocolID UnpackProtocolID( byte[] data )
		{
			// Reads the first four bytes as a uint in the machine's byte order without unpacking
			// the rest, so the message class can be chosen before its body is read. An array
			// shorter than four bytes throws.
			return (ProtocolID)BitConverter.ToUInt32( data, 0 );
		}

		public override string ToString()
		{
			return this.DefaultToString();
		}

		public bool Parse( string p )
		{
			return this.DefaultParse( ref p );
		}

		// The base writes no text of its own ...
		public virtual string DefaultToString()
		{
			return string.Empty;
		}

		// ... so it never claims a leading "{...}," as its part: that brace opens the first member.
		public virtual bool DefaultParse( ref string p )
		{
			return false;
		}

		/// <summary>
		/// Takes the text up to the next ',' and moves p past that ','.
		/// </summary>
		public static bool ParseString( ref string p, ref string value )
		{
			// With no comma left there is nothing to read, and p stays unchanged. A value can
			// never contain ','. For example, p = "ab,cd," gives value "ab" and leaves p as "cd,".
			int index = p.IndexOf( ',' );
			if( index < 0 )
			{
				return false;
			}
			value = p.Substring( 0, index );
			p = p.Substring( index + 1 );
			return true;
		}

		private static bool ParseHex<T>( ref string p, ref T value, HexParser<T> parse )
		{
			string s = null;
			// p has already moved past the comma even when the hex parse fails. For example, "1a,"
			// gives 26. For int, "ffffffff," gives -1, because HexNumber reads the bits as two's
			// complement.
			return ParseString( ref p, ref s ) && parse( s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value );
		}

		public static bool ParseByte( ref string p, ref byte value ) { return ParseHex( ref p, ref value, byte.TryParse ); }
		public static bool ParseShort( ref string p, ref short value ) { return ParseHex( ref p, ref value, short.TryParse ); }
		public static bool ParseUShort( ref string p, ref ushort value ) { return ParseHex( ref p, ref value, ushort.TryParse ); }
		public static bool ParseInt( ref string p, ref int value ) { return ParseHex( ref p, ref value, int.TryParse ); }
		public static bool ParseUInt( ref string p, ref uint value ) { return ParseHex( ref p, ref value, uint.TryParse ); }
		public static bool ParseLong( ref string p, ref long value ) { return ParseHex( ref p, ref value, long.TryParse ); }
		public static bool ParseULong( ref string p, ref ulong value ) { return ParseHex( ref p, ref value, ulong.TryParse ); }

		public static bool ParseBool( ref string p, ref bool value )
		{
			string s = null;
			if( !ParseString( ref p, ref s ) )
			{
				return false;
			}
			// Any text other than "0" reads as true, including an empty value.
			value = ( s != "0" );
			return true;
		}

		// floats are written with ToString(CultureInfo.InvariantCulture).
		public static bool ParseFloat( ref string p, ref float value )
		{
			string s = null;
			return ParseString( ref p, ref s ) && float.TryParse( s, NumberStyles.Float, CultureInfo.InvariantCulture, out value );
		}

		public static bool ParseTime( ref string p, ref DateTime value )
		{
			string s = null;
			return ParseString( ref p, ref s ) && DateTime.TryParseExact( s, "yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out value );
		}

		/// <summary>
		/// Reads "{" + the protocol's own text + "},": the protocol's DefaultParse consumes its part.
		/// </summary>
		public static bool ParseProtocol<T>( ref string p, out T value ) where T : ProtocolBase, new()
		{
			// value is a new T even when false is returned. For example, "{abc,},rest" into
			// A2C_CreateCharacter: DefaultParse takes "abc", the "}," is checked, and p becomes
			// "rest".
			value = new T();
			if( p.Length == 0 || p[0] != '{' )
			{
				return false;
			}
			string s = p.Substring( 1 );
			if( !value.DefaultParse( ref s ) || !s.StartsWith( "}," ) )
			{
				return false;
			}
			p = s.Substring( 2 );
			return true;
		}

		private static bool ParseValues<T>( ref string p, out T[] values, ValueParser<T> parse )
		{
			// On failure, values is null and p is untouched, because all progress is made on the
			// copy s.
			values = null;
			if( p.Length == 0 || p[0] != '{' )
			{
				return false;
			}
			string s = p.Substring( 1 );
			List<T> list = new List<T>();
			// An empty array is "{},". Running out of text before "}," fails instead of looping.
			while( !s.StartsWith( "}," ) )
			{
				T value = default( T );
				if( s.Length == 0 || !parse( ref s, ref value ) )
				{
					return false;
				}
				list.Add( value );
			}
			p = s.Substring( 2 );
			values = list.ToArray();
			return true;
		}

		public static bool ParseArray<T>( ref string p, out T[] values ) where T : ProtocolBase, new()
		{
			// Each element is a nested "{...}," protocol, which is the form ArrayToString writes
			// for ProtocolBase elements.
			return ParseValues( ref p, out values, ( ref string s, ref T value ) => ParseProtocol( ref s, out value ) );
		}

		public static bool ParseArray( ref string p, out short[] values ) { return ParseValues( ref p, out values, ParseShort ); }
		public static bool ParseArray( ref string p, out int[] values ) { return ParseValues( ref p, out values, ParseInt ); }
		public static bool ParseArray( ref string p, out uint[] values ) { return ParseValues( ref p, out values, ParseUInt ); }
		public static bool ParseArray( ref string p, out long[] values ) { return ParseValues( ref p, out values, ParseLong ); }
		public static bool ParseArray( ref string p, out string[] values ) { return ParseValues( ref p, out values, ParseString ); }

		/// <summary>
		/// Writes an array as "{" + each element in the members' text form + "}"; the caller adds the ','.
		/// </summary>
		public static string ArrayToString<T>( T[] values )
		{
			string s = "{";
			foreach( T value in values )
			{
				// Boxing lets one loop tell protocols, strings and numbers apart. Numbers are
				// written with format "x", matching the hex readers. For example, int[] {1, 26}
				// gives "{1,1a,}".
				object v = value;
				if( v is ProtocolBase )
					s += "{" + v.ToString() + "},";
				else if( v is string )
					s += v + ",";
				else
					s += ( (IFormattable)v ).ToString( "x", null ) + ",";
			}
			return s + "}";
		}
	}
}
