/*
 * Popup listing how many tiles of each type remain. Activating resets the scrollbar and starts a
 * coroutine that, after two frames, takes pooled rows, puts them under the scroll content and
 * fills each with the remaining and total counts. The coroutine yields a frame at every even
 * index. Deactivating resets every row, returns it to the pool and hides the popup.
 */
using RentaBex.Common.Plugin.Utils.Extensions;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupTilesLeft : MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI m_TextTotalTile;

  [SerializeField]
  private TextMeshProUGUI m_TextTotalTileLeft;

  [SerializeField]
  private Transform       m_Scoll;

  [SerializeField]
  private Scrollbar       m_Scrollbar;

  private List<GameObject>    m_Tiles;

  public void ActiveList(bool aActive)
  {
    if(aActive)
    {
      m_Scrollbar.value = 1;
      StartCoroutine(CreateList());
    }else{
      DestroyList();
    }
  }

  public void SetTotalTile(string aTotal, string aAmountLeft)
  {
    m_TextTotalTile.text = aTotal;
    m_TextTotalTileLeft.text = aAmountLeft;
  }

  private IEnumerator CreateList()
  {
    yield return MonoSingleton<ApplicationManager>.Instance.WaitFrame(2);
    // m_Tiles is replaced only after the two-frame wait, so a DestroyList before then sees the
    // previous list or null.
    m_Tiles = new List<GameObject>();

    Dictionary<ETileType, int> tilesLeft = MonoSingleton<TileManager>.Instance.GetRemaingTileLeftInGame();
    List< ETileType> typeLeft = tilesLeft.Keys.ToList();
    for (int i = 0; i < typeLeft.Count; i++)
    {
      var go = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ETileLeftHud);
      go.transform.parent = m_Scoll;
      // Local x and y are taken from the pooled object's world position, and z is forced to 0.
      go.transform.localPosition = new Vector3(go.transform.position.x, go.transform.position.y, 0);
      go.transform.localScale = Vector3.one;
      go.GetComponent<TileRemaining>().SetTile(typeLeft[i], tilesLeft[typeLeft[i]],
                                               MonoSingleton<TileManager>.Instance.GetAmountOfTiles(typeLeft[i]));

      // wait a frame every two tiles generated
      if(i % 2 == 0){
        yield return MonoSingleton<ApplicationManager>.Instance.WaitFrame(1);
      }
      m_Tiles.Add(go);
    }
  }

  private void DestroyList()
  {
    if(m_Tiles != null)
    {
      // Rows are taken from the front until the list is empty, each reset before going back to the
      // pool.
      while (m_Tiles.Count > 0)
      {
        m_Tiles[0].gameObject.GetComponent<TileRemaining>().Reset();
        MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_Tiles[0].gameObject);
        m_Tiles.RemoveAt(0);
      }
    }
    else
    {
      Debug.LogWarning("PopupTilesLeft::DestroyList Tile list is null");
    }
    // The popup is hidden even when there was no list to return.
    gameObject.SetActive(false);
  }
}
