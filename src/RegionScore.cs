/*
 * Floating score label component; SpawnPointFX sets the text and color of its TextMeshPro field
 * through these two setters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RegionScore : MonoBehaviour
{
    #region Properties

    public TextMeshProUGUI ScoreTxt;

    #endregion Properties

    #region Methods

    public void SetTextColor( Color aColor )
    {
        ScoreTxt.color = aColor;
    }

    public void SetTextAmount( string amount )
    {
        ScoreTxt.text = amount;
    }

    #endregion Methods
}
