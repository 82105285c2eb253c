namespace TELRELIN.GameData {
  /// <summary>
  /// Ids of _STRINGDATA_ rows named by their use.
  /// </summary>
  public enum StringData : uint {
    Date = 4101,
    Team = 4102,
    CostText = 4103,
    TeamCost = 4104,
    TeamHP = 4105,
    TeamResume = 4106,
    TeamATK = 4107,
    Skill = 4108,
    ExploreTime = 4109,
  }
}
