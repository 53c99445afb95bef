/*
 * On start, runs LODUtil.CleanLOD over this GameObject and then sets m_Completed. The coroutine
 * ends without yielding a frame, so both happen during Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class CustomStaticBatcher : MonoBehaviour
{
  private Stopwatch m_SW;
  public bool m_Completed;
  public List<Material> sceneMats = new List<Material>();
  public List<MeshFilter> sceneMF = new List<MeshFilter>();
  public List<int> filterGroups = new List<int>();
  public List<int> objPerGroup = new List<int>();

  IEnumerator Start()
  {
    LODUtil.CleanLOD(gameObject);
    m_Completed = true;
    yield break;
  }
}
