/// <summary>
/// Holds the player type given at construction and exposes it read-only.
/// </summary>
public class Agent
{
	EPlayerType m_PlayerType;

	public Agent(EPlayerType aPlayerType)
	{
		m_PlayerType = aPlayerType;
	}

	public EPlayerType PlayerType { get { return m_PlayerType; } }
}
