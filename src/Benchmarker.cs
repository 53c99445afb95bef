/*
 * Loads the scene with many object copies and then measures the frame rate to choose a quality
 * level. DoBenchmark is a coroutine. Over five frames it instantiates every listed prefab under
 * m_Container. It then sets a quality level, waits half a second, and runs MeasureFPS. MeasureFPS
 * fills m_TotalFrames, which DoBenchmark turns into an average. On desktop m_OptimalQuality is
 * written only when the target is met; otherwise it keeps its current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Benchmarker : MonoBehaviour
{
    public Transform m_Container;
    public List<GameObject> m_Objects;

    public int m_OptimalQuality = (int)QualityLevel.Simple;

    /// <summary>
    /// Length of the measurement window in seconds, and also the divisor for the average frame
    /// rate.
    /// </summary>
    float m_FPSTimer = 2f;
    int m_TotalFrames;
    float m_FPSTime;

    float m_TargetFPS;

    public IEnumerator DoBenchmark()
    {
        // The bar sits two frames below the configured rate. If targetFrameRate is left at -1, the
        // bar is -3 and any measurement passes.
        m_TargetFPS = Application.targetFrameRate - 2;

        // Five passes, one per frame, so the container ends up with five copies of each non-null
        // prefab.
        for (int j = 0; j < 5; ++j)
        {
            for (int i = 0; i < m_Objects.Count; ++i)
            {
                if (m_Objects[i] != null)
                {
                    GameObject l_Go = Instantiate(m_Objects[i]);

                    // The true argument also finds slots on inactive children, so no slot
                    // component survives on the copies.
                    MeepleSlot[] l_Slots = l_Go.GetComponentsInChildren<MeepleSlot>(true);
                    for (int j2 = 0; j2 < l_Slots.Length; j2++)
                    {
                        Destroy(l_Slots[j2]);
                    }

                    l_Go.transform.SetParent(m_Container);
                }
            }

            yield return null;
        }

        float l_AverageFPS = 0;

        // Test High Quality Level for Desktop Platforms
        if (!Application.isMobilePlatform)
        {
            QualitySettings.SetQualityLevel((int)QualityLevel.Simple);

            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(MeasureFPS());

            // For example, 110 frames over 2 seconds gives 55. With targetFrameRate 60 the bar is
            // 58, so the check fails.
            l_AverageFPS = m_TotalFrames / m_FPSTimer;
            if (l_AverageFPS >= m_TargetFPS)
            {
                m_OptimalQuality = (int)QualityLevel.Simple;
            }
        }
        // Mobile Platforms
        else
        {
            QualitySettings.SetQualityLevel((int)QualityLevel.Fast);

            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(MeasureFPS());

            l_AverageFPS = m_TotalFrames / m_FPSTimer;
            if (l_AverageFPS >= m_TargetFPS)
            {
                m_OptimalQuality = (int)QualityLevel.Fast;
            }
            else
            {
                m_OptimalQuality = (int)QualityLevel.Fastest;
            }
        }
    }

    /// <summary>
    /// Resets the shared counters, then counts one frame per yield until the summed deltaTime
    /// reaches m_FPSTimer.
    /// </summary>
    IEnumerator MeasureFPS()
    {
        m_TotalFrames = 0;
        m_FPSTime = 0;

        while (m_FPSTime < m_FPSTimer)
        {
            m_TotalFrames++;
            m_FPSTime += Time.deltaTime;
            yield return null;
        }
    }
}
