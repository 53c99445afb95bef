// Stored as int in StartGame events and game prefs; AIEasy..AIHard are 2..4 (UnitTestManager).
public enum ECreatePlayerType
{
    None,
    Human,
    AIEasy,
    AIMedium,
    AIHard,
    Tutorial,
    OFFLINE,
    HUMAN = Human
}
