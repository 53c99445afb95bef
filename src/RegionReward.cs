/// <summary>
/// Holds one region's scoring result: points won, a resource count per ETradersResources value and
/// a score type that starts as EScoreType.Count. CombineReward adds another reward's points and
/// resource counts element by element; both arrays share the same length.
/// </summary>
public class RegionReward
{
    #region Properties

    private static int m_TradersResourcesCount = (int)System.Enum.GetValues( typeof( ETradersResources ) ).Length;

    public EScoreType m_ScoreType;
    public int PointsWon;
    public int[] _ResourcesGathered;

    public float x;
    public float y;
    public float z;

    #endregion Properties

    #region Methods

    public RegionReward()
    {
        _ResourcesGathered = new int[ m_TradersResourcesCount ];

        m_ScoreType = EScoreType.Count;
        PointsWon = 0;
    }

    public void CombineReward( RegionReward aRewardToAdd )
    {
        PointsWon += aRewardToAdd.PointsWon;
        for (int i = 0; i < m_TradersResourcesCount; ++i) {
            _ResourcesGathered[ i ] += aRewardToAdd._ResourcesGathered[ i ];
        }
    }

    #endregion Methods
}
