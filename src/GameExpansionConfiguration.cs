/*
 * Two inspector lists of EGameVersion values, VisibleInGame and AvaibleInGame, with no logic.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameExpansionConfiguration
{
    public List<EGameVersion> VisibleInGame;
    public List<EGameVersion> AvaibleInGame;
}
