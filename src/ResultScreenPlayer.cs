/*
 * Shows one player's row on a result screen: name, color, avatar or AI icon, point total and a
 * flag that slides along a pole in proportion to the score. Initialize must run first to supply
 * the highest score and easing curve. Each IncreasePoints call then adds points and uses LeanTween
 * to move both the flag position and the displayed number from the old total to the new one.
 * SetPlayer chooses between the player avatar and the difficulty icon based on the player type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResultScreenPlayer : MonoBehaviour
{
	/// <summary>
	/// Flag x range in anchored units: 0 points put the flag at 80 and the highest score at 350.
	/// </summary>
	private const float MIN_FLAG_POLE_X = 80.0f;
	private const float MAX_FLAG_POLE_X = 350f;

	public PlayerAvatar Avatar;
    public Image AiAvatar;
    public TextMeshProUGUI m_PlayerName;
    public Image m_PlayerFlagImage;
    public Image FlagImage;
    public TextMeshProUGUI PointsTxt;
    public float FlagSpeed = 1.0f;
	public GameObject Flag;
	/// <summary>
	/// Running total across IncreasePoints calls; the previous value is kept so the counter tween
	/// starts from it.
	/// </summary>
	private int _PlayerPoints;
	private int _PointsBeforeIncrease;
	/// <summary>
	/// Stored as float so the points ratio in the flag computation uses floating-point division.
	/// </summary>
	private float m_HighestScore;
	private float AnimationStartTime;
	private const float ANIMATIONB_TIME = 0.75f;
	private AnimationCurve _TweenAnimationCurve;
    public Sprite m_IcoAiEasy;
    public Sprite m_IcoAiMedium;
    public Sprite m_IcoAiHard;

    /// <summary>
    /// Reports each missing inspector reference in the log without stopping.
    /// </summary>
    void Start()
    {
        if (Avatar == null)
            Debug.LogError("ResultScreenPlayer::Start Avatar == null");
        if (AiAvatar == null)
            Debug.LogError("ResultScreenPlayer::Start AiAvatar == null");

        if (m_PlayerName == null)
            Debug.LogError("ResultScreenPlayer::Start m_PlayerName == null");
        if (m_PlayerFlagImage == null)
            Debug.LogError("ResultScreenPlayer::Start m_PlayerFlagImage == null");
        if (FlagImage == null)
            Debug.LogError("ResultScreenPlayer::Start FlagImage == null");
        if (PointsTxt == null)
            Debug.LogError("ResultScreenPlayer::Start PointsTxt == null");
        if (Flag == null)
            Debug.LogError("ResultScreenPlayer::Start Flag == null");
        if (m_IcoAiEasy == null)
            Debug.LogError("ResultScreenPlayer::Start m_IcoAiEasy == null");
        if (m_IcoAiMedium == null)
            Debug.LogError("ResultScreenPlayer::Start m_IcoAiMedium == null");
        if (m_IcoAiHard == null)
            Debug.LogError("ResultScreenPlayer::Start m_IcoAiHard == null");
    }

    /// <summary>
    /// Must precede IncreasePoints: the highest score scales the flag and the curve eases both
    /// tweens.
    /// </summary>
    public void Initialize(int aHighestScore, AnimationCurve aAnimCurve)
	{
		m_HighestScore = (float)aHighestScore;
		_TweenAnimationCurve = aAnimCurve;
	}

	public void IncreasePoints(int aPtsIncrease)
	{
		_PointsBeforeIncrease = _PlayerPoints;
		_PlayerPoints += aPtsIncrease;
	
		StartLeanTweenAnimations();
	}

	public void StartLeanTweenAnimations()
	{
        if(ApplicationManager.useDebugLog)
            Debug.Log("ResultScreenPlayer :: StartLeanTweenAnimations : HighestScore = " + m_HighestScore + ", _PlayerPoints = " + _PlayerPoints);

        if (Flag == null)
        {
            Debug.LogError("ResultScreenPlayer::StartLeanTweenAnimations Flag == null");
            return;
        }

        RectTransform flagRT = Flag.GetComponent<RectTransform>();
        if (flagRT == null)
        {
            Debug.LogError("ResultScreenPlayer::StartLeanTweenAnimations flagRT == null");
            return;
        }

        const float animationTime = 0.75f;
		// The fraction of the highest score picks the x: with a highest score of 200 and 100
		// points, 80 + 0.5 × 270 = 215. When the highest score is 0, the flag goes to the end if
		// the player has any points, else to the start. Lerp clamps, so a total above the highest
		// stays at 350.
		float flagTargetPosX =  Mathf.Lerp(ResultScreenPlayer.MIN_FLAG_POLE_X, ResultScreenPlayer.MAX_FLAG_POLE_X, m_HighestScore > 0f ? _PlayerPoints/ m_HighestScore : (_PlayerPoints > 0 ? 1f : 0f));
		LeanTween.move(flagRT, new Vector3(flagTargetPosX,flagRT.anchoredPosition3D.y,flagRT.anchoredPosition3D.z), animationTime).setEase(_TweenAnimationCurve);
		
		// Tweens the displayed number from the previous total to the new one; adding 0.25 before
		// truncating makes 41.8 show 42 while 41.7 still shows 41.
		LeanTween.value(PointsTxt.gameObject, _PointsBeforeIncrease, _PlayerPoints, animationTime)
			.setEase(_TweenAnimationCurve)
			.setOnUpdateParam(PointsTxt)
			.setOnUpdate((float f, object obj) =>
            {
                (obj as TextMeshProUGUI).text = (int)(f + 0.25f) + "";
 			}
		);
	}

	public void SetFlagColor(Color aColor)
	{
		FlagImage.color = aColor;
		m_PlayerFlagImage.color = aColor;
	}

    public void SetPlayerName(string aName)
    {
        m_PlayerName.text = aName;
    }

	/// <summary>
	/// Fills the name and both flag colors, then chooses the visual: humans use the avatar, while
	/// AI and tutorial players get a difficulty icon.
	/// </summary>
	public void SetPlayer(CarcPlayer aPlayer)
	{
        if(aPlayer == null)
        {
            Debug.LogError("ResultScreenPlayer::SetPlayer");
            return;
        }

        m_PlayerName.text = aPlayer.Name;
        FlagImage.color = aPlayer.PlayerColor;
        m_PlayerFlagImage.color = aPlayer.PlayerColor;

        // The fallback icon starts visible; only the branch for a human whose ids differ hides it.
        AiAvatar.gameObject.SetActive(true);

        if (aPlayer.CreatedPlayerType == ECreatePlayerType.Human)
		{
            //Human is online
            if (aPlayer.LocalPlayerID == aPlayer.WWWPlayerID)
            {
                // Matching local and online ids reset the avatar and leave the fallback icon
                // visible.
                Avatar.Reset();
            }
            else
            {
                //Disable fallback image
                AiAvatar.gameObject.SetActive(false);

                //check local from connected user
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
                {
                    // The connected account's own data is used for its avatar, and any other human
                    // uses the data carried by the player object; with no connected player,
                    // neither avatar is initialized.
                    if (aPlayer.WWWPlayerID == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
                    {
                        Avatar.InitAvatar(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer, false);
                    }
                    else
                    {
                        Avatar.InitAvatar(aPlayer.VELSAVIKPlayer, false);
                    }
                }
            }
		}
		else
		{
            // AI and tutorial players hide the avatar image and get an icon by type: tutorial
            // shares the easy icon, and a type matching none of the checks keeps whatever sprite
            // was already set.
            Avatar.Reset();
            Avatar.GetComponent<Image>().enabled = false;

            if(aPlayer.CreatedPlayerType == ECreatePlayerType.AIEasy || aPlayer.CreatedPlayerType == ECreatePlayerType.Tutorial)
            {
                AiAvatar.sprite = m_IcoAiEasy;
            }
            if (aPlayer.CreatedPlayerType == ECreatePlayerType.AIMedium)
            {
                AiAvatar.sprite = m_IcoAiMedium;
            }
            if (aPlayer.CreatedPlayerType == ECreatePlayerType.AIHard)
            {
                AiAvatar.sprite = m_IcoAiHard;
            }
        }
	}
}
