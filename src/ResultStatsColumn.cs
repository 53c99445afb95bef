/*
 * Displays one column of result statistics: an icon, a localized label, an optional darkening
 * overlay and one score text per player slot, with every slot hidden at Awake until a score is set
 * or slots are activated.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ResultStatsColumn : MonoBehaviour
{
    public GameObject m_ImageDarker;
	public Image m_IconZone;
    public AutoLocalizationTMP m_Text;
	
	public TextMeshProUGUI[] m_PlayerScore;

	void Awake()
	{
		for (int i = 0; i < m_PlayerScore.Length; i++)
        {
            m_PlayerScore[i].gameObject.SetActive(false);
        }

	}
	
    public void ShowImageDarker(bool aShow)
    {
        m_ImageDarker.SetActive(aShow);
    }


	public void SetIcon(Sprite aIcon)
	{
	    m_IconZone.sprite = aIcon;
	}
	
	public void SetText(string aTextId)
	{
        m_Text.SetNewKey(aTextId);
    }

    /// <summary>
    /// aPlayerId indexes the score slots directly, so it must lie from 0 to the array length minus
    /// one.
    /// </summary>
    public void SetPlayerScore(int aPlayerId, string aScore)
	{
        m_PlayerScore[aPlayerId].gameObject.SetActive(true);
        m_PlayerScore[aPlayerId].text = aScore;
	}

    public void ActivePlayerScore(int aNbPlayer)
    {
        // Clamps the count to the available slots: -2 shows none, and 6 with four slots shows
        // four. Slots beyond the count are not hidden again.
        aNbPlayer = Mathf.Max(0, aNbPlayer);
        aNbPlayer = Mathf.Min(aNbPlayer, m_PlayerScore.Length);

        for (int i = 0; i < aNbPlayer; i++)
        {
            m_PlayerScore[i].gameObject.SetActive(true);
        }
    }

    public TextMeshProUGUI[] PlayerScore
    {
        get { return m_PlayerScore; }
    }
}
