using UnityEngine;
using System.Collections.Generic;
using allalor.screenmanager;

/// <summary>
/// Meeple slot viewer.
/// </summary>
public class MeepleSlotViewer : MonoSingleton<MeepleSlotViewer>
{
    // The parent we store the tiles to show
    public GameObject TileParent = null;

    // The board we use
    public Board m_Board;

    // The tile list we store with every tile define and set for shot
    public List<GameObject> m_TileList;

    // The tile container we will use
    public List<Tile> m_TileContainer;

    // The current tile index that is shown
    int m_CurentTileIndex;

    // The list of meeple slot indicator
    List<MeepleSlotObj> m_MeepleSlotObjList = new List<MeepleSlotObj>();

    protected override void Init()
    {
        // Remove the loading screen
        if (ScreenManager.Instance.ScreenExist(EScreen.LoadingScreen))
        {
            ScreenManager.Instance.RemoveScreen(EScreen.LoadingScreen);
        }
    }

    /// <summary>
    /// Unity's method Start.
    /// </summary>
    void Start()
    {
        // init the tile container list
        m_TileContainer = new List<Tile>();

        // Iterate in the tile list to create the tile and store them
        for (int i = 0; i < m_TileList.Count; i++)
        {
            GameObject newGO = GameObject.Instantiate(m_TileList[i]);
            newGO.transform.SetParent(TileParent.transform);

            // Get the tile component from the GameObject created
            Tile newTile = newGO.GetComponent<Tile>();

            newTile.OptimizeVisual(false);

            // deactivate the tile base gameObject
            newGO.SetActive(false);

            // parent the enabled tile gameobject to the meep parent
            newGO.transform.SetParent(TileParent.transform);

            // Set the tile visual with the right transform
            newGO.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            newGO.transform.localPosition = new Vector3(0, 0, 0);
            newGO.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 45.0f, 0.0f));

            // Put the tile in a container
            m_TileContainer.Add(newTile);
        }

        m_CurentTileIndex = 0;

        m_TileContainer[m_CurentTileIndex].gameObject.SetActive(true);

        SetMeepleSlotIndicator();
    }

    /// <summary>
    /// Unit's method Update.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            SetBirdView();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            RotateCurrentTile();
            UpdateMeepleSlotIndicator();
        }

        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            NextTile();
        }

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            PreviousTile();
        }
    }

    /// <summary>
    /// Sets the bird view.
    /// </summary>
    public void SetBirdView()
    {
        GameManager.Instance.CamTarget.SetBirdView();
    }

    /// <summary>
    /// Move to the next tile in the container
    /// </summary>
    void NextTile()
    {
        // disable the current tile gameObject
        m_TileContainer[m_CurentTileIndex].gameObject.SetActive(false);

        // remove the meep slot indicator
        RemoveMeepleSlotIndicator();

        // Modify the current tile index
        m_CurentTileIndex++;
        if (m_CurentTileIndex >= m_TileContainer.Count)
        {
            m_CurentTileIndex = 0;
        }

        // Add meeple slot indicator
        SetMeepleSlotIndicator();

        // enable the current tile gameObject
        m_TileContainer[m_CurentTileIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Move to the previous tile in the container
    /// </summary>
    void PreviousTile()
    {
        // disable the current tile gameObject
        m_TileContainer[m_CurentTileIndex].gameObject.SetActive(false);

        // remove the meep slot indicator
        RemoveMeepleSlotIndicator();

        // Modify the current tile index
        m_CurentTileIndex--;
        if (m_CurentTileIndex < 0)
        {
            m_CurentTileIndex = m_TileContainer.Count - 1;
        }

        // Add meeple slot indicator
        SetMeepleSlotIndicator();

        // enable the current tile gameObject
        m_TileContainer[m_CurentTileIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Add meeple slot indicator.
    /// </summary>
    void SetMeepleSlotIndicator()
    {
        // Determine which meeple slot indicator we will set
        for (int i = 0; i < m_TileContainer[m_CurentTileIndex].m_TileData.m_MeepleSlot.Length; i++)
        {
            MeepleSlot curSlot = m_TileContainer[m_CurentTileIndex].m_TileData.m_MeepleSlot[i];
            GameObject curMeepleSlotIndicator = GameManager.Instance.PoolCreatorGame.GetObject(EPooledObject.EMeepleSlot);

            MeepleSlotObj slotObj = curMeepleSlotIndicator.GetComponent<MeepleSlotObj>();
            slotObj.ShowMesh();
            slotObj.SetMeepleType(EMeepleType.Follower);
            slotObj.MeepleMask = curSlot.MeepleType;
            slotObj.SetColor(GameManager.Instance.m_PlayerColor[0]);
            

            // Set rotation and pos
            curMeepleSlotIndicator.transform.SetParent(curSlot.transform);
            curMeepleSlotIndicator.transform.localPosition = Vector3.zero;
            curMeepleSlotIndicator.transform.localRotation = Quaternion.identity;

            slotObj.ShowMesh();
            // Add the indicator to list for removing
            m_MeepleSlotObjList.Add(slotObj);
        }
    }

    /// <summary>
    /// Remove meeple slot indicator and return it.
    /// </summary>
    void RemoveMeepleSlotIndicator()
    {
        // Remove meeple slot indicator returning them to the pool
        for (int i = 0; i < m_MeepleSlotObjList.Count; i++)
        {
            GameManager.Instance.PoolCreatorGame.ReturnObject(m_MeepleSlotObjList[i].gameObject);
        }

        // finaly Clear the list
        m_MeepleSlotObjList.Clear();
    }

    /// <summary>
    /// Updates the meeple slot indicator.
    /// </summary>
    void UpdateMeepleSlotIndicator()
    {
        for (int i = 0; i < m_MeepleSlotObjList.Count; i++)
        {
            m_MeepleSlotObjList[i].ShowMesh();
         }
    }

    /// <summary>
    /// Rotates the current tile.
    /// </summary>
    void RotateCurrentTile()
    {
        Tile curTile = m_TileContainer[m_CurentTileIndex];
        curTile.SetRotation(curTile.m_TileData.Rotation + 1, false);
    }
}
