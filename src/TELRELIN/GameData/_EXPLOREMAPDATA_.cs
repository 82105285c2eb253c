/*
 * Holds one explore map: display text, atlas and sprite names, a level, a list of element bytes, a
 * duration and an item count, each read from its column.
 */
namespace TELRELIN.GameData {
  public class _EXPLOREMAPDATA_ : _GAMEDATA_<_EXPLOREMAPDATA_> {
    public const int  MAX_HERO_NUMBER = 5;

    public string Name = GetString("name");
    public string pAtlas = GetString("atlas");
    public string pSprite = GetString("sprite");
    public int    Level = GetInt("level");
    public byte[] Element = GetByteToArray("element");
    public uint ExploreTime = GetUInt("time");
    public uint ItemNumber = GetUInt("item");
  }
}
