/*
 * Serializes values into a growing in-memory byte buffer for network messages, and GetBuffer
 * returns a copy of everything written so far. Fixed-size numbers go through BitConverter, so byte
 * order follows the running machine, and BinaryUnpacker reads them back the same way. Strings and
 * arrays carry a 16-bit length prefix before their contents. The Pack_ methods are aliases that
 * map protocol type names onto the typed Pack methods.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

namespace TELRELIN.Network
{
	public class BinaryPacker
	{
		private MemoryStream m_Stream;

		public BinaryPacker()
		{
			// Starts with capacity 16 and grows as data is written.
			m_Stream = new MemoryStream( 16 );
		}

		public byte[] GetBuffer()
		{
			// ToArray copies only the written bytes, so packing more later leaves an array already
			// returned unchanged.
			return m_Stream.ToArray();
		}

		public void PackData( byte[] value )
		{
			this.PackData( value, value.Length );
		}

		/// <summary>
		/// The length argument lets callers write only the leading part of a larger array.
		/// </summary>
		public void PackData( byte[] value, int length )
		{
			m_Stream.Write( value, 0, length );
		}

		public void PackBool( bool value )
		{
			// BitConverter gives a single byte for a bool: 1 for true, 0 for false.
			PackData( BitConverter.GetBytes( value ), 1 );
		}

		public void PackU8( byte value )
		{
			// The byte is widened to short, and only the first of its two bytes is written; on a
			// little-endian machine that is the value itself.
			PackData( BitConverter.GetBytes( (short)value ), 1 );
		}

		public void PackU16( UInt16 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackU32( UInt32 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackU64( UInt64 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackS8( SByte value )
		{
			PackData( BitConverter.GetBytes( (short)value ), 1 );
		}

		public void PackS16( Int16 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackS32( Int32 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackS64( Int64 value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackFloat( float value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackDouble( double value )
		{
			PackData( BitConverter.GetBytes( value ) );
		}

		public void PackString( string value )
		{
			// The prefix counts UTF-8 bytes, not characters; "é" packs as a prefix of 2 followed
			// by its two encoded bytes.
			byte[] utf8data =  Encoding.UTF8.GetBytes( value );
			PackU16( (UInt16)utf8data.Length );
			PackData( utf8data );
		}

		public void PackDateTime( DateTime value )
		{
			// Only Ticks is written, so DateTime.Kind is not carried over.
			PackData( BitConverter.GetBytes( value.Ticks ) );
		}

		public void PackProtocolBase( ProtocolBase protocol, bool packID )
		{
			// The protocol serializes itself into its Data first; packID decides whether its
			// identifier is included.
			protocol.Pack( packID );
			PackData( protocol.Data );
		}

		public void PackProtocolBase( ProtocolBase protocol )
		{
			this.PackProtocolBase( protocol, true );
		}

		public void PackArray( byte[] values )
		{
			// The prefix holds the element count, not the byte size.
			PackU16( (UInt16)( values.Length ) );
			PackData( values );
		}

		public void PackArray( UInt16[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( UInt16 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( UInt32[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( UInt32 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( UInt64[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( UInt64 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( sbyte[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( sbyte value in values )
			{
				PackData( BitConverter.GetBytes( (short)value ) );
			}
		}

		public void PackArray( Int16[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( Int16 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( Int32[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( Int32 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( Int64[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( Int64 value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( float[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( float value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( double[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( double value in values )
			{
				PackData( BitConverter.GetBytes( value ) );
			}
		}

		public void PackArray( string[] values )
		{
			PackU16( (UInt16)(values.Length ) );
			foreach( string value in values )
			{
				this.PackString( value );
			}
		}

		public void PackArray( DateTime[] values )
		{
			PackU16( (UInt16)( values.Length ) );
			foreach( DateTime value in values )
			{
				this.PackDateTime( value );
			}
		}

		public void PackArray( ProtocolBase[] values )
		{
			PackU16( (UInt16)(values.Length ) );
			foreach( ProtocolBase value in values )
			{
				// Array elements are packed without their IDs, matching GetArray_ProtocolBase,
				// which unpacks them with unpackID false.
				this.PackProtocolBase( value, false );
			}
		}

		/// <summary>
		/// The Pack_ aliases below only forward to the typed methods, so both names write identical
		/// bytes.
		/// </summary>
		public void Pack_boolean( bool value )
		{
			this.PackBool( value );
		}

		public void Pack_byte( Byte value )
		{
			this.PackU8( value );
		}

		public void Pack_ushort( UInt16 value )
		{
			this.PackU16( value );
		}

		public void Pack_uint16( UInt16 value )
		{
			this.PackU16( value );
		}

		public void Pack_uint( UInt32 value )
		{
			this.PackU32( value );
		}

		public void Pack_uint32( UInt32 value )
		{
			this.PackU32( value );
		}

		public void Pack_ulong( UInt64 value )
		{
			this.PackU64( value );
		}

		public void Pack_uint64( UInt64 value )
		{
			this.PackU64( value );
		}

		public void Pack_sbyte( sbyte value )
		{
			this.PackS8( value );
		}

		public void Pack_short( Int16 value )
		{
			this.PackS16( value );
		}

		public void Pack_int16( Int16 value )
		{
			this.PackS16( value );
		}

		public void Pack_int( Int32 value )
		{
			this.PackS32( value );
		}

		public void Pack_int32( Int32 value )
		{
			this.PackS32( value );
		}

		public void Pack_long( Int64 value )
		{
			this.PackS64( value );
		}

		public void Pack_int64( Int64 value )
		{
			this.PackS64( value );
		}

		public void Pack_float( float value )
		{
			this.PackFloat( value );
		}

		public void Pack_single( float value )
		{
			this.PackFloat( value );
		}

		public void Pack_double( double value )
		{
			this.PackDouble( value );
		}

		public void Pack_string( string value )
		{
			this.PackString( value );
		}

		public void Pack_datetime( DateTime value )
		{
			this.PackDateTime( value );
		}
	}
}
