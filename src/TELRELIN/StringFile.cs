namespace TELRELIN {
  /// <summary>
  /// Ids of _STRINGDATA_ rows for the title and character creation. Title_Wgc_TypeA and
  /// Title_Wgc_TypeAComment are followed by the other two types, Title_Wgc_NameServantName and
  /// Wgc_ServantText by the second servant.
  /// </summary>
  public class StringFile {
    public enum StringDefine : uint {
      Global_Caption_Notice = 1011,
      Global_Caption_Warning = 1017,
      TITLE_STRING_632 = 632,
      DEL_STRING_706 = 706,
      Title_Wgc_NameAlreadyUsed = 4001,
      Title_Wgc_TypeAName = 4002,
      Title_Wgc_TypeABanWords = 4003,
      Title_Wgc_FinialSureType = 4004,
      Title_Wgc_NameDefaultServantName = 4005,
      Title_Wgc_TypeA = 4011,
      Title_Wgc_TypeAComment = 4021,
      Title_Wgc_NameServantName = 4031,
      Wgc_ServantText = 4041,
    }
  }
}
