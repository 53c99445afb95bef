/*
 * Runs the end-of-game result sequence as a coroutine. It rebuilds one result row per player,
 * seeded with their score before end-of-game scoring. Then, for each configured header, it slides
 * a banner in, visits each player's unfinished regions of that type, moves the camera there, adds
 * that player's rewards to their row, plays point effects and slides the banner out. Camera moves
 * and banner slides share the HeaderInTransition flag, which WaitForEndOfAnimation polls, so only
 * one of them should be awaited at a time. The skip button sets m_SkipResult, which stops the
 * loops at their next check and ends through the game's skip path instead of the callback.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System;
using Eppy;
using System.Linq;

public class ResultScreen : BaseScreen
{
    public GameObject ResultScreenPlayerPrefab;
    public Transform ResultScreenPlayerContainer;
    public AnimationCurve HeaderFlagAnimationCurve;
    public ResultScreenHeaderInfo[] ResultScreenHeaders;
    public AutoLocalizationTMP HeaderTextLocalization;
    public RectTransform HeaderObject;
    public Image HeaderImage;

    public AnimationCurve ResultFlagAnimationCurve;

    private bool HeaderInTransition;

    public Button m_SkipBtn = null;
    private bool m_SkipResult = false;

    /// <summary>
    /// Holds each player's row so IncrementPlayerResultScore can find it; filled in Initialize
    /// keyed by the cast CarcPlayer, so each slot's player must be distinct and non-null for Add to
    /// succeed.
    /// </summary>
    private Dictionary<CarcPlayer, ResultScreenPlayer> _ResultScreenPlayers = new Dictionary<CarcPlayer, ResultScreenPlayer>();

    /// <summary>
    /// Cached and reused for every 0.2 second poll in WaitForEndOfAnimation instead of allocating a
    /// new wait each time.
    /// </summary>
    private WaitForSeconds waitObj = new WaitForSeconds(0.2f);

    /// <summary>
    /// Each flag is set the first time its score type reaches WaitForCheckTutorial, so each
    /// tutorial pause happens at most once per screen instance.
    /// </summary>
    private bool m_DisplayIncompleteRoad = false;
    private bool m_DisplayIncompleteCity = false;
    private bool m_DisplayIncompleteMonastery = false;

    /// <summary>
    /// aCallback is invoked only when the sequence finishes without a skip; a skipped run calls the
    /// game's SkipGameResult instead.
    /// </summary>
    public IEnumerator Initialize(Action aCallback)
    {
        // Destroy is deferred by Unity, so iterating the container's children while destroying
        // them is valid; the frame yielded below lets the old rows actually go before new ones are
        // added.
        foreach (Transform item in ResultScreenPlayerContainer)
        {
            Destroy(item.gameObject);
        }
        _ResultScreenPlayers.Clear();
        yield return null;
        int highestScore = GameManager.Instance.Game.ScoreSystem.GetHighestScore();
        CarcPlayer tCarcPlayer = null;
        foreach (NordadexPlayer player in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values)
        {
            tCarcPlayer = player as CarcPlayer;
            var obj = Instantiate(ResultScreenPlayerPrefab).GetComponent<ResultScreenPlayer>();
            obj.transform.SetParent(ResultScreenPlayerContainer);
            obj.transform.localScale = Vector3.one;
            var tRectTransform = obj.GetComponent<RectTransform>();
            tRectTransform.anchoredPosition3D = new Vector3(tRectTransform.anchoredPosition3D.x, tRectTransform.anchoredPosition3D.y, 0);

            _ResultScreenPlayers.Add(tCarcPlayer, obj);

            // highestScore is computed once before the loop and given to every row together with
            // the flag curve.
            obj.Initialize(highestScore, ResultFlagAnimationCurve);
            obj.SetPlayer(tCarcPlayer);
            // Rows start at each player's total before end-of-game scoring; the region loop below
            // adds every remaining reward on top.
            obj.IncreasePoints(GameManager.Instance.Game.ScoreSystem.GetPlayerTotalScoreBeforeEndOfGame(tCarcPlayer));
        }

        yield return null;

        // Parks the banner off-screen to the left at minus its width minus 100, e.g. width 600
        // gives x = -700; each header slides in to x = 0 and back to this same spot.
        HeaderObject.anchoredPosition3D = new Vector3(-HeaderObject.rect.width - 100f, HeaderObject.anchoredPosition3D.y, HeaderObject.anchoredPosition3D.z);
        List<Region> nonClosedRegions = GameManager.Instance.Game.Board.BoardState.GetAllNonClosedRegions(true);

        yield return new WaitForSeconds(2f);

        // In unit tests with SkipResult enabled, the sequence skips itself after the 2 second
        // pause unless a skip already happened.
        if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted && !m_SkipResult)
        {
            if (MonoSingleton<UnitTestManager>.Instance.SkipResult)
            {
                OnSkipBtn();
            }
        }

        for (int i = 0; i < ResultScreenHeaders.Length; i++)
        {
            if (m_SkipResult)
            {
                break;
            }

            // Garden headers are skipped unless the InnsAndCathedrals version flag is set, and
            // field headers unless the Fields option is on.
            if ((ResultScreenHeaders[i].RegionType == ERegion.Garden && !GameManager.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.InnsAndCathedrals))
                || (ResultScreenHeaders[i].RegionType == ERegion.Field && !GameManager.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields)))
            {
                continue;
            }
            if (SoundManager.Instance)
            {
                MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.PlayerTurn);
            }
            HeaderTextLocalization.SetNewKey(ResultScreenHeaders[i].HeaderTextKey);
            HeaderImage.sprite = ResultScreenHeaders[i].SpriteName;
            if (HeaderObject != null)
            {
                // The banner reaches x = 0 in 0.75 s, and the coroutine waits for it before any
                // region is shown.
                yield return StartResultHeaderTransition(new Vector3(0, HeaderObject.anchoredPosition3D.y, HeaderObject.anchoredPosition3D.z), 0.75f);
            }
            else
            {
                Debug.LogError("ResultScreen::Initialize HeaderObject != null");
            }

            // ToList evaluates the filter now, while i still holds this header's index; removals
            // from nonClosedRegions below therefore do not change this list.
            List<Region> regionsOfType = nonClosedRegions.Where(r => r.RegionType == ResultScreenHeaders[i].RegionType).ToList();
            // Players form the outer loop and regions the inner one, so a region shared by several
            // players is visited once per owning player, each visit crediting only that player.
            foreach (CarcPlayer player in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values)
            {
                for (int j = 0; j < regionsOfType.Count; j++)
                {
                    // This break leaves only the region loop; the remaining players then pass with
                    // no regions, the banner still slides out, and the header loop stops at its
                    // own check.
                    if (m_SkipResult)
                    {
                        break;
                    }
                    // if region has no meeples, skip.
                    var owners = regionsOfType[j].GetRegionOwners();
                    if (owners.Count == 0)
                    {
                        continue;
                    }
                    // Ownership is matched by LocalPlayerID; a region with meeples but none of
                    // this player's is skipped for this player.
                    var tPlayersOwners = owners.Where(r => r.LocalPlayerID == player.LocalPlayerID).ToList();
                    if (tPlayersOwners.Count == 0)
                    {
                        continue;
                    }

                    if (tPlayersOwners.Count == 1)
                    {
                        nonClosedRegions.Remove(regionsOfType[j]);
                    }

                    // Field regions show their viewer only while being scored; it is switched off
                    // again after the effects.
                    if (regionsOfType[j] is FieldRegion)
                    {
                        regionsOfType[j].ActivateRegionViewer(true);
                    }

                    yield return MoveCameraToPosition(regionsOfType[j].GetRegionMiddleMeeple(player));

                    var regionRewards = regionsOfType[j].GetRewardsPerRegionOwners(true);

                    // Whether a tutorial pause happens is decided by the score type of the first
                    // reward in the list.
                    if (GameManager.Instance.GameInfo.IsTutorial() && regionRewards != null && regionRewards.Count > 0)
                    {
                        yield return StartCoroutine(WaitForCheckTutorial(regionRewards[0].Item2.m_ScoreType));
                    }

                    // Only rewards owned by the current player are added here; other owners'
                    // rewards are added when the outer loop reaches them.
                    for (int k = 0; k < regionRewards.Count; k++)
                    {
                        if (regionRewards[k].Item1 == player)
                        {
                            IncrementPlayerResultScore(regionRewards[k].Item1, regionRewards[k].Item2.PointsWon);
                        }
                    }

                    // SpawnPointsFXs removes this player's meeples after 1 s; with the extra 0.5
                    // s, each region takes about 1.5 s beyond the camera move.
                    yield return SpawnPointsFXs(regionsOfType[j], player);
                    yield return new WaitForSeconds(0.5f);

                    if (regionsOfType[j] is FieldRegion)
                    {
                        regionsOfType[j].ActivateRegionViewer(false);
                    }
                }
            }

            // Clears the remaining meeples of every owner from this header's regions before the
            // banner leaves.
            for (int j = 0; j < regionsOfType.Count; j++)
            {
                regionsOfType[j].DisapearAllMeeples();
            }

            if (HeaderObject != null)
            {
                yield return StartResultHeaderTransition(new Vector3(-HeaderObject.rect.width - 100f, HeaderObject.anchoredPosition3D.y, HeaderObject.anchoredPosition3D.z), 0.75f);
            }
            else
            {
                Debug.LogError("ResultScreen::Initialize HeaderObject != null");
            }
        }

        if (m_SkipResult)
        {
            GameManager.Instance.Game.SkipGameResult();
        }
        else
        {
            aCallback?.Invoke();
        }
    }

    /// <summary>
    /// aPlayer must be one of the players given a row in Initialize, or the dictionary lookup
    /// fails.
    /// </summary>
    private void IncrementPlayerResultScore(CarcPlayer aPlayer, int aScoreIncrease)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("Calling IncrementPlayerResultScore : highest score = " + GameManager.Instance.Game.ScoreSystem.GetHighestScore());
        }
        _ResultScreenPlayers[aPlayer].IncreasePoints(aScoreIncrease);
    }

    /// <summary>
    /// Each branch sets its flag, moves the tutorial to a waiting step, yields a frame, then polls
    /// every frame until the tutorial leaves that step; other score types, or ones already shown,
    /// cost a single frame.
    /// </summary>
    private IEnumerator WaitForCheckTutorial(EScoreType aTypeOfScore)
    {
        if (!m_DisplayIncompleteRoad && aTypeOfScore == EScoreType.Road)
        {
            m_DisplayIncompleteRoad = true;
            TutorialManager.Instance.SetStepResultScreen(TutorialManager.ETutorialStep.STEP_WAIT_RESULT_ROAD_CLICK);
            yield return null;
            while (TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_WAIT_RESULT_ROAD_CLICK)
            {
                yield return null;
            }
        }
        else if (!m_DisplayIncompleteCity && aTypeOfScore == EScoreType.Castle)
        {
            m_DisplayIncompleteCity = true;
            TutorialManager.Instance.SetStepResultScreen(TutorialManager.ETutorialStep.STEP_WAIT_RESULT_CITY_CLICK);
            yield return null;
            while (TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_WAIT_RESULT_CITY_CLICK)
            {
                yield return null;
            }
        }
        else if (!m_DisplayIncompleteMonastery && aTypeOfScore == EScoreType.Abbey)
        {
            m_DisplayIncompleteMonastery = true;
            TutorialManager.Instance.SetStepResultScreen(TutorialManager.ETutorialStep.STEP_WAIT_RESULT_MONASTERY_CLICK);
            yield return null;
            while (TutorialManager.Instance.TutorialStep == TutorialManager.ETutorialStep.STEP_WAIT_RESULT_MONASTERY_CLICK)
            {
                yield return null;
            }
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Checks every 0.2 s, so the end of an animation can be noticed up to 0.2 s late.
    /// </summary>
    public IEnumerator WaitForEndOfAnimation()
    {
        while (HeaderInTransition)
        {
            yield return waitObj;
        }
    }

    /// <summary>
    /// The completion handler is subscribed before the move starts, and HeaderInTransition is
    /// raised first so the wait below holds until the handler clears it.
    /// </summary>
    public IEnumerator MoveCameraToPosition(Vector3 aTargetPosition)
    {
        HeaderInTransition = true;
        GameManager.Instance.CamTarget.OnAutoMoveDone += FinishCameraTransition;
        GameManager.Instance.CamTarget.StartAutoMove(aTargetPosition);
        yield return WaitForEndOfAnimation();
    }

    /// <summary>
    /// Unsubscribes itself, so each camera move's handler runs once and handlers do not accumulate
    /// across regions.
    /// </summary>
    private void FinishCameraTransition()
    {
        HeaderInTransition = false;
        GameManager.Instance.CamTarget.OnAutoMoveDone -= FinishCameraTransition;
    }

    /// <summary>
    /// Spawns point effects for aOwner's meeples, waits 1 s, then removes those meeples; a null
    /// owner is passed through to both calls unchanged.
    /// </summary>
    public IEnumerator SpawnPointsFXs(Region aRegion, CarcPlayer aOwner = null)
    {
        aRegion.SpawnPointFXForAllMeeples(aOwner);
        yield return new WaitForSeconds(1f);
        aRegion.DisapearAllMeeples(aOwner);
    }

    /// <summary>
    /// The LeanTween completion callback clears HeaderInTransition, which is what ends the wait
    /// below.
    /// </summary>
    public IEnumerator StartResultHeaderTransition(Vector3 aTargetPosition, float aTransitionTime = 1f)
    {
        HeaderInTransition = true;
        LeanTween.move(HeaderObject, aTargetPosition, aTransitionTime).setEase(HeaderFlagAnimationCurve).setOnComplete(() =>
        {
            HeaderInTransition = false;
        });
        if (WaitForEndOfAnimation() != null)
        {
            yield return WaitForEndOfAnimation();
        }
        else
        {
            Debug.LogError("ResultScreen::StartResultHeaderTransition WaitForEndOfAnimation is null");
            yield return null;
        }
    }

    /// <summary>
    /// Only marks the request and disables the button; the running Initialize coroutine reacts at
    /// its next skip check.
    /// </summary>
    public void OnSkipBtn()
    {
        m_SkipResult = true;
        m_SkipBtn.interactable = false;
    }
}
