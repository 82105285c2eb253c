/*
 * Declares the message classes for hero draws, tutorial draws, energy and exploration resumes, and
 * fence, item and friend expansions. Each class derives from ProtocolBase, and its constructor
 * tags it with its own ProtocolID. PackMembers writes the class's fields after the base class's
 * part, and UnpackMembers reads them back in the same order, so the two must always change
 * together. Where DefaultPack and DefaultUnpack are overridden, they put an optional UInt32 ID in
 * front of that body, store the bytes in Data, and record in UnpackedIndex how far reading got.
 * DefaultToString and DefaultParse give a comma-separated text form with the base class's part in
 * braces, and the static Load methods build instances from bytes or from text.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Request for the heroes of a draw pool; M2C_GetDrawInfo answers it.
	/// </summary>
	public class C2M_GetDrawInfo : ProtocolBase
	{
		/// <summary>
		/// One byte, so any value from 0 to 255 fits; it is the only field this class adds to the
		/// base class's part.
		/// </summary>
		public byte DrawType;
		/// <summary>
		/// Each constructor in this file fixes ID to the class's own ProtocolID, so a new instance
		/// already carries the tag that the DefaultPack overrides write when packID is true.
		/// </summary>
		public C2M_GetDrawInfo()
		{
			this.ID = ProtocolID.C2M_GetDrawInfo;
		}
		/// <summary>
		/// Creates a fresh instance so the constructor's ID is in place, then passes the bytes to
		/// the inherited Unpack and returns the filled instance.
		/// </summary>
		public static C2M_GetDrawInfo Load(byte[] UnpackData)
		{
			C2M_GetDrawInfo protocol = new C2M_GetDrawInfo();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		/// <summary>
		/// The base part goes first, then DrawType. UnpackMembers reads in exactly this order, so a
		/// field added here without the same change there shifts every later value.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.DrawType);
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.DrawType = Unpacker.Get_byte();
		}
		/// <summary>
		/// Example: with a base part of "" and DrawType 10 the result is "a,"; with a base part of
		/// "X" it is "{X},a,". Every field ends in a comma, including the last.
		/// </summary>
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			// An empty base part means no braces are written, which is why DefaultParse only looks
			// for a base block when the first character is '{'.
			if (result != string.Empty)
				result = "{" + result + "},";
			result += this.DrawType.ToString("x") + ",";
			return result;
		}
		/// <summary>
		/// Reads the text made by DefaultToString back into the fields and returns false at the
		/// first field that fails. Trace for "{X},a,": temp becomes "X},a,", the base parses from
		/// temp, p is set to what follows the first "}," left in temp, and DrawType is read from
		/// the rest.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field untouched, so parsing ""
			// yields the values the instance already had.
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				// If the base parse fails, p keeps its leading '{' and the field reads below start
				// from there.
				if (base.DefaultParse(ref temp))
				{
					// The search runs on temp as the base parse left it, and adding 2 skips both
					// characters of "}," so p starts at the first own field.
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			// p is passed by ref so the helper can leave it positioned for the next field; a false
			// return stops the whole parse.
			if (!ProtocolBase.ParseByte(ref p, ref this.DrawType))
				return false;
			return true;
		}
	}
	public class M2C_GetDrawInfo : ProtocolBase 
	{
		/// <summary>
		/// Both arrays start empty rather than null, so an instance that was never unpacked holds
		/// zero-length arrays instead of null references.
		/// </summary>
		public int[] DrawHeroId = new int[0];
		/// <summary>
		/// Packed as its own array right after DrawHeroId; nothing in this class ties its length to
		/// DrawHeroId's length.
		/// </summary>
		public int[] DrawHeroRank = new int[0];
		public M2C_GetDrawInfo()
		{
			this.ID = ProtocolID.M2C_GetDrawInfo;
		}
		public static M2C_GetDrawInfo Load(byte[] UnpackData)
		{
			M2C_GetDrawInfo protocol = new M2C_GetDrawInfo();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		/// <summary>
		/// Text counterpart of the byte Load: a fresh instance is filled by the inherited Parse and
		/// returned.
		/// </summary>
		public static M2C_GetDrawInfo Load(string p)
		{
			M2C_GetDrawInfo protocol = new M2C_GetDrawInfo();
			protocol.Parse(p);
			return protocol;
		}
		/// <summary>
		/// A new packer is used on each call, so Data is replaced, not appended to. The ID goes
		/// first only when packID is true, and DefaultUnpack must then be called with unpackID true
		/// to read it back.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(this.DrawHeroId);
			packer.PackArray(this.DrawHeroRank);
		}
		/// <summary>
		/// unpackID must match the packID used when packing; otherwise the ID bytes would be read
		/// as member data, or member data as the ID. UnpackedIndex keeps the reader's position
		/// after the last member, so a caller can tell how much of UnpackData was used.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Each call returns a new array that replaces the field, so the zero-length starting
			// arrays are dropped once the message is unpacked.
			this.DrawHeroId = Unpacker.GetArray_int32();
			this.DrawHeroRank = Unpacker.GetArray_int32();
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			// Arrays go through ProtocolBase.ArrayToString and are followed by a comma like scalar
			// fields, keeping one trailing comma per field.
			result += ProtocolBase.ArrayToString(this.DrawHeroId) + ",";
			result += ProtocolBase.ArrayToString(this.DrawHeroRank) + ",";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			// ParseArray takes an out parameter, so C# requires it to assign the field on every
			// return; even a failed parse replaces DrawHeroId with whatever the helper assigned.
			if (!ProtocolBase.ParseArray(ref p, out this.DrawHeroId))
				return false;
			if (!ProtocolBase.ParseArray(ref p, out this.DrawHeroRank))
				return false;
			return true;
		}
	}
	public class C2M_DrawCard : ProtocolBase 
	{
		/// <summary>
		/// Members are numbered from 0 in order, HEROID as 0 through SPECIAL_4_TENDRAWADD as 19, so
		/// COUNT equals 20, the number of entries above it. Inserting or reordering entries
		/// renumbers every later one and changes COUNT.
		/// </summary>
		public enum Colume
		{
			HEROID,
			RANK,
			FIRSTDRAW,
			FREEONEDRAW,
			FREETENDRAW,
			POINTONEDRAW,
			POINTTENDRAW,
			POINTTENDRAW_ADD,
			SPECIAL_1_ONEDRAW,
			SPECIAL_1_TENDRAW,
			SPECIAL_1_TENDRAWADD,
			SPECIAL_2_ONEDRAW,
			SPECIAL_2_TENDRAW,
			SPECIAL_2_TENDRAWADD,
			SPECIAL_3_ONEDRAW,
			SPECIAL_3_TENDRAW,
			SPECIAL_3_TENDRAWADD,
			SPECIAL_4_ONEDRAW,
			SPECIAL_4_TENDRAW,
			SPECIAL_4_TENDRAWADD,
			COUNT,
		}
		/// <summary>
		/// A signed 64-bit value printed in hex. A negative value prints as its two's-complement
		/// digits, so -1 becomes "ffffffffffffffff".
		/// </summary>
		public Int64 ItemUid;
		public byte DrawType;
		public C2M_DrawCard()
		{
			this.ID = ProtocolID.C2M_DrawCard;
		}
		public static C2M_DrawCard Load(byte[] UnpackData)
		{
			C2M_DrawCard protocol = new C2M_DrawCard();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_DrawCard Load(string p)
		{
			C2M_DrawCard protocol = new C2M_DrawCard();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		/// <summary>
		/// On the wire the body is the base part, then ItemUid, then DrawType; with packID true,
		/// the UInt32 ID comes before all of it.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.ItemUid);
			packer.Pack_byte(this.DrawType);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.ItemUid = Unpacker.Get_int64();
			this.DrawType = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			// Example: ItemUid 255 and DrawType 3 with an empty base part give "ff,3,".
			result += this.ItemUid.ToString("x") + ",";
			result += this.DrawType.ToString("x") + ",";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			// ItemUid is read before DrawType, the same order DefaultToString writes them in.
			if (!ProtocolBase.ParseLong(ref p, ref this.ItemUid))
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref this.DrawType))
				return false;
			return true;
		}
	}
	/// <summary>
	/// Carries no fields of its own: its packed body and its text form hold only the base class's
	/// part, plus the ID when requested.
	/// </summary>
	public class C2M_TutorialDraw : ProtocolBase 
	{
		public C2M_TutorialDraw()
		{
			this.ID = ProtocolID.C2M_TutorialDraw;
		}
		public static C2M_TutorialDraw Load(byte[] UnpackData)
		{
			C2M_TutorialDraw protocol = new C2M_TutorialDraw();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_TutorialDraw Load(string p)
		{
			C2M_TutorialDraw protocol = new C2M_TutorialDraw();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			// With an empty base part this returns "", which DefaultParse accepts as success.
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			// This override returns true on every path, whatever the base parse reported, and any
			// text after the base block stays in p unread.
			return true;
		}
	}
	public class M2C_DrawCard : ProtocolBase 
	{
		public byte DrawType;
		/// <summary>
		/// The hero, hero-book and item arrays start empty, and unpacking or parsing replaces each
		/// of them whole.
		/// </summary>
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_HEROBOOK_DATA[] HeroBookList = new DB_HEROBOOK_DATA[0];
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		/// <summary>
		/// Unlike the nested messages in M2C_EnergyResume, this one is created up front, so
		/// DefaultToString can call UpdatePoint.ToString() on a new instance without a null
		/// reference.
		/// </summary>
		public M2C_UpdatePoint UpdatePoint = new M2C_UpdatePoint();
		public Int64 Reputation;
		public M2C_DrawCard()
		{
			this.ID = ProtocolID.M2C_DrawCard;
		}
		public static M2C_DrawCard Load(byte[] UnpackData)
		{
			M2C_DrawCard protocol = new M2C_DrawCard();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_DrawCard Load(string p)
		{
			M2C_DrawCard protocol = new M2C_DrawCard();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		/// <summary>
		/// Layout: the base part, DrawType, the arrays heros, HeroBookList and Items, the nested
		/// UpdatePoint, then Reputation. UnpackMembers, DefaultToString and DefaultParse all follow
		/// this same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(this.DrawType);
			// The typed arrays are passed as ProtocolBase[], so one PackArray overload serves all
			// three element types.
			packer.PackArray((ProtocolBase[])this.heros);
			packer.PackArray((ProtocolBase[])this.HeroBookList);
			packer.PackArray((ProtocolBase[])this.Items);
			// The nested message is written with the flag false, and UnpackMembers reads it with
			// GetProtocolBase and the same false; the two must agree for the bytes to line up.
			packer.PackProtocolBase((ProtocolBase)this.UpdatePoint, false);
			packer.Pack_int64(this.Reputation);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.DrawType = Unpacker.Get_byte();
			// The type argument decides which class each element is built as, so it must match the
			// type packed at this position.
			this.heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.HeroBookList = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
			this.Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			this.UpdatePoint = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			this.Reputation = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			result += this.DrawType.ToString("x") + ",";
			result += ProtocolBase.ArrayToString((ProtocolBase[])this.heros) + ",";
			result += ProtocolBase.ArrayToString((ProtocolBase[])this.HeroBookList) + ",";
			result += ProtocolBase.ArrayToString((ProtocolBase[])this.Items) + ",";
			// A nested message appears as its own ToString output wrapped in braces and followed
			// by a comma; ParseProtocol is the matching reader in DefaultParse.
			result += "{" + this.UpdatePoint.ToString() + "},";
			result += this.Reputation.ToString("x") + ",";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.DrawType))
				return false;
			// Each ParseArray call names its element type, so the text for heros, HeroBookList and
			// Items must appear in that order.
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.heros))
				return false;
			if (!ProtocolBase.ParseArray<DB_HEROBOOK_DATA>(ref p, out this.HeroBookList))
				return false;
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.Items))
				return false;
			if (!ProtocolBase.ParseProtocol<M2C_UpdatePoint>(ref p, out this.UpdatePoint))
				return false;
			// Reputation is the last field in every form, so a field added after it must also go
			// last in all four methods.
			if (!ProtocolBase.ParseLong(ref p, ref this.Reputation))
				return false;
			return true;
		}
	}
    /// <summary>
    /// A field-less message like C2M_TutorialDraw; only the ID its constructor sets tells it apart.
    /// </summary>
    public class C2M_EnergyResume : ProtocolBase
    {
		public C2M_EnergyResume()
		{
			this.ID = ProtocolID.C2M_EnergyResume;
		}
		public static C2M_EnergyResume Load(byte[] UnpackData)
		{
			C2M_EnergyResume protocol = new C2M_EnergyResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_EnergyResume Load(string p)
		{
			C2M_EnergyResume protocol = new C2M_EnergyResume();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			return true;
		}
	}
	public class M2C_EnergyResume : ProtocolBase 
	{
		/// <summary>
		/// Both nested messages start null. DefaultToString calls ToString on each, so they must be
		/// assigned by the caller, by unpacking or by parsing before the instance is printed.
		/// </summary>
		public M2C_Resources resources;
		public M2C_UpdatePoint points;
		public M2C_EnergyResume()
		{
			this.ID = ProtocolID.M2C_EnergyResume;
		}
		public static M2C_EnergyResume Load(byte[] UnpackData)
		{
			M2C_EnergyResume protocol = new M2C_EnergyResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_EnergyResume Load(string p)
		{
			M2C_EnergyResume protocol = new M2C_EnergyResume();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// resources is written before points, and UnpackMembers reads them in that order with
			// the same false flag.
			packer.PackProtocolBase((ProtocolBase)this.resources, false);
			packer.PackProtocolBase((ProtocolBase)this.points, false);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			this.points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			// Throws NullReferenceException if resources is still null, as it is on a new
			// instance.
			result += "{" + this.resources.ToString() + "},";
			result += "{" + this.points.ToString() + "},";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			// If resources fails to parse, the method returns false at once and points keeps its
			// previous value.
			if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out this.resources))
				return false;
			if (!ProtocolBase.ParseProtocol<M2C_UpdatePoint>(ref p, out this.points))
				return false;
			return true;
		}
	}
    /// <summary>
    /// Another field-less message; only its ProtocolID sets it apart from the other empty classes
    /// here.
    /// </summary>
    public class C2M_ExploreResume : ProtocolBase
    {
		public C2M_ExploreResume()
		{
			this.ID = ProtocolID.C2M_ExploreResume;
		}
		public static C2M_ExploreResume Load(byte[] UnpackData)
		{
			C2M_ExploreResume protocol = new C2M_ExploreResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_ExploreResume Load(string p)
		{
			C2M_ExploreResume protocol = new C2M_ExploreResume();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			return true;
		}
	}
	public class M2C_ExploreResume : ProtocolBase 
	{
		/// <summary>
		/// Starts null and is the only field, handled as a single nested message in every form.
		/// </summary>
		public M2C_SelfData SelfData;
		public M2C_ExploreResume()
		{
			this.ID = ProtocolID.M2C_ExploreResume;
		}
		public static M2C_ExploreResume Load(byte[] UnpackData)
		{
			M2C_ExploreResume protocol = new M2C_ExploreResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_ExploreResume Load(string p)
		{
			M2C_ExploreResume protocol = new M2C_ExploreResume();
			protocol.Parse(p);
			return protocol;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((UInt32)this.ID);
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Written with the false flag, which GetProtocolBase<M2C_SelfData>(false) in
			// UnpackMembers matches.
			packer.PackProtocolBase((ProtocolBase)this.SelfData, false);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				this.ID = (ProtocolID)Unpacker.GetU32();
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.SelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
		}
		public override string DefaultToString()
		{
			string result = base.DefaultToString();
			if (result != string.Empty)
				result = "{" + result + "},";
			// Throws NullReferenceException if SelfData is still null, as it is on a new instance.
			result += "{" + this.SelfData.ToString() + "},";
			return result;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string temp = p.Substring(1);
				if (base.DefaultParse(ref temp))
				{
					int index = temp.IndexOf("},");
					if (index >= 0)
						p = temp.Substring(index + 2);
				}
			}
			if (!ProtocolBase.ParseProtocol<M2C_SelfData>(ref p, out this.SelfData))
				return false;
			return true;
		}
	}
    /// <summary>
    /// Field-less; its serialized body is only the base class's part.
    /// </summary>
    public class C2M_FenceExpand : ProtocolBase
    {
        public C2M_FenceExpand()
        {
            this.ID = ProtocolID.C2M_FenceExpand;
        }
        public static C2M_FenceExpand Load(byte[] UnpackData)
        {
            C2M_FenceExpand protocol = new C2M_FenceExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static C2M_FenceExpand Load(string p)
        {
            C2M_FenceExpand protocol = new C2M_FenceExpand();
            protocol.Parse(p);
            return protocol;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)this.ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
            return true;
        }
    }
    public class M2C_FenceExpand : ProtocolBase
    {
        /// <summary>
        /// lPoint is a signed 64-bit value and nLimitAdd a signed 32-bit one; both print in hex.
        /// </summary>
        public Int64 lPoint;
        public Int32 nLimitAdd;
        public M2C_FenceExpand()
        {
            this.ID = ProtocolID.M2C_FenceExpand;
        }
        public static M2C_FenceExpand Load(byte[] UnpackData)
        {
            M2C_FenceExpand protocol = new M2C_FenceExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static M2C_FenceExpand Load(string p)
        {
            M2C_FenceExpand protocol = new M2C_FenceExpand();
            protocol.Parse(p);
            return protocol;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)this.ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			// lPoint is packed before nLimitAdd, and UnpackMembers and DefaultParse read them in
			// the same order.
			packer.Pack_int64(this.lPoint);
			packer.Pack_int32(this.nLimitAdd);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			this.lPoint = Unpacker.Get_int64();
			this.nLimitAdd = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
			// Example: lPoint 1000 and nLimitAdd 5 with an empty base part give "3e8,5,".
			result += this.lPoint.ToString("x") + ",";
			result += this.nLimitAdd.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
			if (!ProtocolBase.ParseLong(ref p, ref this.lPoint))
				return false;
			// Read with ParseInt because nLimitAdd is Int32, and a ref argument must match the
			// field's type exactly.
			if (!ProtocolBase.ParseInt(ref p, ref this.nLimitAdd))
				return false;
			return true;
        }
    }
    public class C2M_ItemExpand : ProtocolBase
    {
        public C2M_ItemExpand()
        {
            this.ID = ProtocolID.C2M_ItemExpand;
        }
        public static C2M_ItemExpand Load(byte[] UnpackData)
        {
            C2M_ItemExpand protocol = new C2M_ItemExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static C2M_ItemExpand Load(string p)
        {
            C2M_ItemExpand protocol = new C2M_ItemExpand();
            protocol.Parse(p);
            return protocol;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)this.ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Same fields, order and encoding as M2C_FenceExpand, so the member bytes of the two are
    /// interchangeable; only the ID, when packed, tells them apart.
    /// </summary>
    public class M2C_ItemExpand : ProtocolBase
    {
        public Int64 lPoint;
        public Int32 nLimitAdd;
        public M2C_ItemExpand()
        {
            this.ID = ProtocolID.M2C_ItemExpand;
        }
        public static M2C_ItemExpand Load(byte[] UnpackData)
        {
            M2C_ItemExpand protocol = new M2C_ItemExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static M2C_ItemExpand Load(string p)
        {
            M2C_ItemExpand protocol = new M2C_ItemExpand();
            protocol.Parse(p);
            return protocol;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)this.ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_int64(this.lPoint);
			packer.Pack_int32(this.nLimitAdd);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			this.lPoint = Unpacker.Get_int64();
			this.nLimitAdd = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
			// A negative nLimitAdd prints as eight hex digits of two's complement, so -1 gives
			// "ffffffff".
			result += this.lPoint.ToString("x") + ",";
			result += this.nLimitAdd.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
			if (!ProtocolBase.ParseLong(ref p, ref this.lPoint))
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref this.nLimitAdd))
				return false;
			return true;
        }
    }
    /// <summary>
    /// Field-less, like C2M_FenceExpand and C2M_ItemExpand.
    /// </summary>
    public class C2M_FriendExpand : ProtocolBase
    {
        public C2M_FriendExpand()
        {
            this.ID = ProtocolID.C2M_FriendExpand;
        }
        public static C2M_FriendExpand Load(byte[] UnpackData)
        {
            C2M_FriendExpand protocol = new C2M_FriendExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static C2M_FriendExpand Load(string p)
        {
            C2M_FriendExpand protocol = new C2M_FriendExpand();
            protocol.Parse(p);
            return protocol;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)this.ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Reply to a friend-limit expansion, laid out as M2C_FenceExpand.
    /// </summary>
    public class M2C_FriendExpand : ProtocolBase
    {
        /// <summary>
        /// Same two fields as M2C_FenceExpand and M2C_ItemExpand, in the same order.
        /// </summary>
        public Int64 lPoint;
        public Int32 nLimitAdd;
        public M2C_FriendExpand()
        {
            this.ID = ProtocolID.M2C_FriendExpand;
        }
        /// <summary>
        /// Only a byte-based Load is given here; the filling is done by the inherited Unpack.
        /// </summary>
        public static M2C_FriendExpand Load(byte[] UnpackData)
        {
            M2C_FriendExpand protocol = new M2C_FriendExpand();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        /// <summary>
        /// The base part goes first, then lPoint, then nLimitAdd, and UnpackMembers reads them back
        /// in that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_int64(this.lPoint);
			packer.Pack_int32(this.nLimitAdd);
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			this.lPoint = Unpacker.Get_int64();
			this.nLimitAdd = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
			result += this.lPoint.ToString("x") + ",";
			result += this.nLimitAdd.ToString("x") + ",";
            return result;
        }
        /// <summary>
        /// Same steps as the other expansion classes: skip the braced base block if present, then
        /// read lPoint and then nLimitAdd, returning false as soon as either fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string temp = p.Substring(1);
                if (base.DefaultParse(ref temp))
                {
                    int index = temp.IndexOf("},");
                    if (index >= 0)
                        p = temp.Substring(index + 2);
                }
            }
			if (!ProtocolBase.ParseLong(ref p, ref this.lPoint))
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref this.nLimitAdd))
				return false;
			return true;
        }
    }
}
