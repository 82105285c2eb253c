/*
 * Reads values back from a byte array in the layout BinaryPacker writes, using a cursor that each
 * getter advances by the number of bytes it consumed. Attach swaps in a new array and rewinds the
 * cursor, and Index can be set to seek. Strings and arrays read a 16-bit length first, and
 * protocol objects unpack themselves from the remaining bytes and report how far they got. The
 * Get_ and GetArray_ name variants forward to the typed readers so callers can pick a reader by
 * type name.
 */
using System;
using System.Text;

namespace TELRELIN.Network
{
	public class BinaryUnpacker
	{
		/// <summary>
		/// Position in BinaryData of the next byte to read.
		/// </summary>
		private int index;
		private byte[] BinaryData;

		public BinaryUnpacker( byte[] data )
		{
			this.Attach( data );
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public int Length
		{
			// The whole array's length, not the bytes left after Index.
			get { return BinaryData.Length; }
		}

		public void Attach( byte[] data )
		{
			this.BinaryData = data;
			index = 0;
		}

		public bool GetBool()
		{
			// Any nonzero byte reads as true.
			return ( ( BinaryData[index++] == 0 ) ? false : true );
		}

		public byte GetU8()
		{
			return BinaryData[index++];
		}

		public UInt16 GetU16()
		{
			// BitConverter reads in machine byte order, the same order BinaryPacker used to write.
			UInt16 result = BitConverter.ToUInt16( BinaryData, index );
			index += 2;
			return result;
		}

		public UInt32 GetU32()
		{
			UInt32 result = BitConverter.ToUInt32( BinaryData, index );
			index += 4;
			return result;
		}

		public UInt64 GetU64()
		{
			UInt64 result = BitConverter.ToUInt64( BinaryData, index );
			index += 8;
			return result;
		}

		public SByte GetS8()
		{
			// Reinterprets the byte, so 0xFF reads as -1.
			return (SByte)BinaryData[index++];
		}

		public Int16 GetS16()
		{
			Int16 result = BitConverter.ToInt16( BinaryData, index );
			index += 2;
			return result;
		}

		public Int32 GetS32()
		{
			Int32 result = BitConverter.ToInt32( BinaryData, index );
			index += 4;
			return result;
		}

		public Int64 GetS64()
		{
			Int64 result = BitConverter.ToInt64( BinaryData, index );
			index += 8;
			return result;
		}

		public float GetFloat()
		{
			float result = BitConverter.ToSingle( BinaryData, index );
			index += 4;
			return result;
		}

		public double GetDouble()
		{
			double result = BitConverter.ToDouble( BinaryData, index );
			index += 8;
			return result;
		}

		public string GetString()
		{
			// The prefix is the UTF-8 byte count written by PackString, not a character count.
			UInt16 length = this.GetU16();
			return Encoding.UTF8.GetString( this.GetData( length ) );
		}

		public DateTime GetDateTime()
		{
			// Reverses PackDateTime: eight bytes of ticks, with Kind coming back as Unspecified.
			Int64 ticks = BitConverter.ToInt64( BinaryData, index );
			index += 8;
			return new DateTime( ticks );
		}

		public T GetProtocolBase<T>( bool unpackID ) where T : ProtocolBase, new()
		{
			// The protocol gets a copy of everything from the cursor to the end; the cursor then
			// moves forward by UnpackedIndex, the number of bytes it actually consumed.
			int lenght = Length - index;
			byte[] data = new byte[lenght];
			Array.Copy( BinaryData, index, data, 0, lenght );
			T result = new T();
			result.Unpack( data, unpackID );
			index += result.UnpackedIndex;
			return result;
		}

		public T GetProtocolBase<T>() where T : ProtocolBase, new()
		{
			return GetProtocolBase<T>( true );
		}

		public byte[] GetData( int length )
		{
			byte[] result = new byte[length];
			// When fewer than length bytes remain, the result stays zero-filled, and the cursor
			// still advances by length.
			if( BinaryData.Length - index >= length )
			{
				System.Buffer.BlockCopy( BinaryData, index, result, 0, length );
			}
			index += length;
			return result;
		}

		public bool[] GetArray_bool()
		{
			// Every array reader follows this shape: a 16-bit element count, then each element
			// read in turn.
			UInt16 length = GetU16();
			bool[] result = new bool[length];
			for( int i=0 ; i< length ; ++i )
			{
				result[i] = Get_boolean();
			}
			return result;
		}

		public byte[] GetArray_byte()
		{
			UInt16 length = GetU16();
			return GetData( length );
		}

		public UInt16[] GetArray_ushort()
		{
			UInt16 length = GetU16();
			UInt16[] result = new UInt16[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_ushort();
			}
			return result;
		}

		public UInt32[] GetArray_uint()
		{
			UInt16 length = this.GetU16();
			UInt32[] result = new UInt32[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_uint();
			}
			return result;
		}

		public UInt64[] GetArray_ulong()
		{
			UInt16 length = this.GetU16();
			UInt64[] result = new UInt64[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_ulong();
			}
			return result;
		}

		public SByte[] GetArray_sbyte()
		{
			UInt16 length = this.GetU16();
			SByte[] result = new SByte[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_sbyte();
			}
			return result;
		}

		public Int16[] GetArray_int16()
		{
			UInt16 length = this.GetU16();
			Int16[] result = new Int16[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_short();
			}
			return result;
		}

		public Int32[] GetArray_int()
		{
			UInt16 length = this.GetU16();
			Int32[] result = new Int32[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_int();
			}
			return result;
		}

		public Int64[] GetArray_long()
		{
			Int64 length = GetU16();
			Int64[] result = new Int64[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_long();
			}
			return result;
		}

		public float[] GetArray_float()
		{
			UInt16 length = this.GetU16();
			float[] result = new float[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_float();
			}
			return result;
		}

		public double[] GetArray_double()
		{
			UInt16 length = GetU16();
			double[] result = new double[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_double();
			}
			return result;
		}

		public string[] GetArray_string()
		{
			UInt16 length = this.GetU16();
			string[] result = new string[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_string();
			}
			return result;
		}

		public DateTime[] GetArray_datetime()
		{
			UInt16 length = this.GetU16();
			DateTime[] result = new DateTime[length];
			for( int i = 0; i < length; ++i )
			{
				result[i] = Get_datetime();
			}
			return result;
		}

		public T[] GetArray_ProtocolBase<T>() where T : ProtocolBase, new()
		{
			UInt16 length = GetU16();
			T[] result = new T[length];
			for( int i = 0; i < length; ++i )
			{
				// Elements carry no protocol ID, matching PackArray(ProtocolBase[]).
				result[i] = GetProtocolBase<T>( false );
			}
			return result;
		}

		/// <summary>
		/// The Get_ aliases below only forward to the typed readers and consume the same bytes.
		/// </summary>
		public bool Get_boolean()
		{
			return this.GetBool();
		}

		public byte Get_byte()
		{
			return this.GetU8();
		}

		public byte Get_uint8()
		{
			return this.GetU8();
		}

		public UInt16 Get_ushort()
		{
			return this.GetU16();
		}

		public UInt16 Get_uint16()
		{
			return this.GetU16();
		}

		public UInt32 Get_uint()
		{
			return this.GetU32();
		}

		public UInt32 Get_uint32()
		{
			return this.GetU32();
		}

		public UInt64 Get_ulong()
		{
			return this.GetU64();
		}

		public SByte Get_sbyte()
		{
			return this.GetS8();
		}

		public Int16 Get_short()
		{
			return this.GetS16();
		}

		public Int16 Get_short16()
		{
			return this.GetS16();
		}

		public Int32 Get_int()
		{
			return this.GetS32();
		}

		public Int32 Get_int32()
		{
			return this.GetS32();
		}

		public Int64 Get_long()
		{
			return this.GetS64();
		}

		public Int64 Get_int64()
		{
			return this.GetS64();
		}

		public float Get_float()
		{
			return this.GetFloat();
		}

		public float Get_single()
		{
			return this.GetFloat();
		}

		public double Get_double()
		{
			return this.GetDouble();
		}

		public string Get_string()
		{
			return this.GetString();
		}

		public DateTime Get_datetime()
		{
			return this.GetDateTime();
		}

		public SByte Get_int8()
		{
			return this.GetS8();
		}

		public Int16 Get_int16()
		{
			return this.GetS16();
		}

		public UInt64 Get_uint64()
		{
			return this.GetU64();
		}

		public Int32[] GetArray_int32()
		{
			return this.GetArray_int();
		}

		internal Int64[] GetArray_int64()
		{
			return this.GetArray_long();
		}

		internal UInt32[] GetArray_uint32()
		{
			return this.GetArray_uint();
		}

		internal UInt64[] GetArray_uint64()
		{
			return this.GetArray_ulong();
		}

		internal UInt16[] GetArray_uint16()
		{
			return this.GetArray_ushort();
		}
	}
}
