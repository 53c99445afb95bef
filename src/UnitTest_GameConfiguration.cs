/*
 * Plain settings object read by UnitTestManager. It covers looping, online mode, how players and
 * AI types are chosen, which expansions are used, and display options. The random flags default to
 * true, so a new instance picks players and expansions at random unless those flags are cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitTest_GameConfiguration
{
    #region Field
    public bool m_LoopGame = true;
    public bool m_SkipResult = false;

    public bool m_IsOnline = false;
    public EUnitTestOnlineActionMatchMaking m_ActionMatchMaking = EUnitTestOnlineActionMatchMaking.CreatePublic;

    public bool m_RandomAI = true;
    public List<ECreatePlayerType> m_AIs = new List<ECreatePlayerType>();

    public bool m_RandomNbPlayer = true;
    /// <summary>
    /// Read only when m_RandomNbPlayer is false and m_RandomAI is true.
    /// </summary>
    public int m_NbPlayer = 2;

    public bool m_RandomExpansion = true;
    public bool m_UseAbbotExpansion = false;
    public bool m_UseRiverExpansion = false;
    public bool m_UseInnsNCathExpansion = false;
    public bool m_UseTraderNBuilderExpansion = false;

    public EUnitTestOnlineFilter m_Filter = EUnitTestOnlineFilter.UnitTest;

    public bool m_DisplayFields = false;
    public bool m_DisplayBirdView = false;
    #endregion Field
}
