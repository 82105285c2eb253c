/*
 * Describes one item type from the data table. It holds a name, sprite, level cap, type code,
 * stack size, seven numeric parameter lists, a sell rate and a comment. CanUse sorts items by
 * their type code into those that can be used directly and those that cannot.
 */
namespace TELRELIN.GameData {
  public class _ITEMDATA_ : _GAMEDATA_<_ITEMDATA_> {
    /// <summary>
    /// Several names at the end are aliases. GUILDBOSS is 22; FRAGMENT_HERO and
    /// ITEMTYPE_HEROFRAGMANT are 23; ICON and ITEMTYPE_FRAGMENT are 24. A check for ICON therefore
    /// also matches item fragments. Num (25) is one past the last distinct code.
    /// </summary>
    public enum ITEMTYPE : byte
    {
        None = 0,
        GIFT = 1,
        RANK_UP = 2,
        MONEY = 3,
        REPUTATION = 4,
        POINT = 5,
        AP = 6,
        EXP = 7,
        ITEM = 8,
        HERO = 9,
        REPUTATION_DRAW = 10,
        POINT_DRAW = 11,
        SPECIAL_DRAW = 12,
        ACTIVITY_ITEM = 13,
        ALL_AP = 14,
        HERO_EXPAND = 15,
        ITEM_EXPAND = 16,
        FRIEND_EXPAND = 17,
        RAIDBATTLE = 18,
        HERO_EXP = 19,
        HERO_SKILL_UP = 20,
        OPENBOX = 21,
        GUILD_BOSS = 22,
        HERO_FRARMENT = 23,
        ITEM_FRARMENT = 24,
        Num = 25,
        GUILDBOSS = GUILD_BOSS,
        FRAGMENT_HERO = HERO_FRARMENT,
        ITEMTYPE_HEROFRAGMANT = HERO_FRARMENT,
        ICON = ITEM_FRARMENT,
        ITEMTYPE_FRAGMENT = ITEM_FRARMENT
    }

    /*********************************************/
    public string  pName = GetString ("name");
    public string  pAtlas = GetString ("atlas");
    public string  pSprite = GetString ("sprite");
    public byte    cMaxLevel = GetByte ("max_level");
    public byte    cType = GetByte ("type");
    public uint    Stack = GetUInt ("stack");
    /// <summary>
    /// The meaning of each param list depends on cType. The two getters below read param1 and
    /// param2 under other names.
    /// </summary>
    public uint[]  uParam1 = GetUIntArray ("param1");
    public uint[]  uParam2 = GetUIntArray ("param2");
    public uint[]  uParam3 = GetUIntArray ("param3");
    public uint[]  uParam4 = GetUIntArray ("param4");
    public uint[]  uParam5 = GetUIntArray ("param5");
    public uint[]  uParam6 = GetUIntArray ("param6");
    public uint[]  uParam7 = GetUIntArray ("param7");
    public int     nPriceRate = GetInt ("sell");
    public string  pComment = GetString ("comment");
    /*********************************************/

    public uint[] GetAddFeeling() {
      // Returns the stored array itself, not a copy, so changes made by the caller change this
      // record.
      return uParam1;
    }

    public uint[] GetFavoriteHero() {
      return uParam2;
    }

    public bool CanUse() {
      // True for the fourteen listed types. False for None, GIFT, RANK_UP, ITEM, HERO, the three
      // draw types, ACTIVITY_ITEM, RAIDBATTLE, GUILD_BOSS, and any code outside the enum.
      switch ((ITEMTYPE)cType) {
          case ITEMTYPE.MONEY:        case ITEMTYPE.REPUTATION:  case ITEMTYPE.POINT:  case ITEMTYPE.AP:
          case ITEMTYPE.EXP:          case ITEMTYPE.ALL_AP:      case ITEMTYPE.HERO_EXPAND:      case ITEMTYPE.ITEM_EXPAND:
          case ITEMTYPE.FRIEND_EXPAND:  case ITEMTYPE.HERO_EXP:  case ITEMTYPE.HERO_SKILL_UP: case ITEMTYPE.OPENBOX:
          case ITEMTYPE.HERO_FRARMENT:  case ITEMTYPE.ITEM_FRARMENT: return true;
          default: return false;
      }
    }
  }
}
