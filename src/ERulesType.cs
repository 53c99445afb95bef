// Tab indices 0..4 in expansion order (RulesScreen clamps the index).
public enum ERulesType
{
    MainRules,
    AbbotRules,
    RiverRules,
    InnsCathRules,
    TradersBuildersRules,
    Count
}
