/*
 * Holds one server setup row: the server type and IP, a main database's host, user, password, name
 * and port, four named ports, log, account, set and subset ids, two URLs, a sandbox flag,
 * push-notification settings, and a second database group with the "Back" prefix.
 */
namespace TELRELIN.GameData {
  public class _SETDATA_ : _GAMEDATA_<_SETDATA_> {
    public byte   cServerType =   GetByte ("type");
    public string pIP =           GetString ("ip");
    public string pDbHost =       GetString ("DbHost");
    public string pDbUser =       GetString ("DbUser");
    public string pDbPasswd =     GetString ("DbPasswd");
    public string pDbName =       GetString ("DbName");
    /// <summary>
    /// 3306, the usual MySQL port, is passed to the getter as the fallback for DbPort.
    /// </summary>
    public uint   uDbPort =       GetUInt ("DbPort", 3306);
    public ushort wC2MPort =      GetUShort ("c2mPort");
    public ushort wC2APort =      GetUShort ("c2aPort");
    public ushort wM2APort =      GetUShort ("m2aPort");
    public ushort wLPort =        GetUShort ("lPort");
    public byte   cLogID =        GetByte ("logID");
    public byte   cAccountID =    GetByte ("accountID");
    public byte   cSet =          GetByte ("set");
    public byte   cSubset =       GetByte ("subset");
    public string pBackendUrl =   GetString ("backendurl");
    public string pAccountUrl =   GetString ("accounturl");
    /// <summary>
    /// Any nonzero byte turns sandbox on; only 0 leaves it off.
    /// </summary>
    public bool   bSandbox =      GetByte ("sandbox") == 0 ? false : true;
    public string pGCM_API_Key =  GetString ("gcm_api_key");
    public string pAPNS_P12 =     GetString ("apns_p12");
    public string pAPNS_Passwd =  GetString ("apns_passwd");
    public string pBackDbHost =   GetString ("BackDbHost");
    public string pBackDbUser =   GetString ("BackDbUser");
    public string pBackDbPasswd = GetString ("BackDbPasswd");
    public string pBackDbName =   GetString ("BackDbName");
  }
}
