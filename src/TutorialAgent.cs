/*
 * Agent for the tutorial player type whose turn steps are driven by outside calls. The rotate and
 * meeple Enter overrides do nothing. The public Tuto methods place the tile from the board's
 * available connections, put a meeple on a fixed slot of the current tile, or advance the step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialAgent : CarcAgent
{
	public TutorialAgent(): base(EPlayerType.Tutorial)
	{}
	public override void Clean()
	{
	}

	public override void EnterPlaceTile()
	{
		PlaceTile() ;
		base.EnterPlaceTile();
	}

	private void PlaceTile()
	{
		
	}
	public void PlaceTileTuto(int aTileIndex , int aRotation)
	{
		List<TileConnection> lTileConnectionList = GameManager.Instance.Game.Board.GetNextTileAvailableConnections();

		if (lTileConnectionList.Count > 0)
		{
			// aTileIndex indexes the connection list and aRotation indexes that connection's
			// rotation list. The count check guards only against an empty list.
			TileConnection lTile = lTileConnectionList[aTileIndex];
			GameManager.Instance.Game.Board.SetCurrentTilePos(lTile.m_Pos , lTile.m_Rotation[aRotation], StepDone, true);
		}
		GameManager.Instance.CamTarget.StartAutoZoomMove(TileManager.Instance.GetTileInstance(GameManager.Instance.Game.Board.CurrentTile.m_TileData.m_Key).transform.position, null, true);
		StepDone();
		GameManager.Instance.CamTarget.StartAutoZoomMove(TileManager.Instance.GetTileInstance(GameManager.Instance.Game.Board.CurrentTile.m_TileData.m_Key).transform.position, null, false);
    }
    public override void EnterRotateTile()
	{
    }

	public void StepDoneTuto()
	{
		StepDone();
	}
	public override void EnterPlaceMeeple()
	{
	}

	public void PlaceMeepleTuto()
	{
		// Uses the slot at coordinates (0, 1) on the current tile's instance.
		PlaceMeeple(TileManager.Instance.GetTileInstance(GameManager.Instance.Game.Board.CurrentTile.m_TileData.m_Key).GetMeepleSlotByCoords(0.0f, 1.0f));
	}

	public override void EnterConfirmTurn()
	{
		// The base confirm runs before the tile placement is confirmed and the step is reported
		// done.
		base.EnterConfirmTurn() ;
		ConfirmTilePlacement() ;
		StepDone() ;
	}
}
