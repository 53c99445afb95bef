/*
 * Ties ambient audio to the board. On every update it starts a river sound when the game includes
 * the River version, and stops it otherwise. Each ambient sound drawn by the base player is
 * redrawn until it differs from the previous pick and matches a feature already on the board. Both
 * paths need GameManager's Game and Board to exist whenever OnUpdate or GetNextSound runs.
 */
using UnityEngine;

public class CarcAmbientSoundsPlayer : AmbientSoundsPlayer
{
    /// <summary>
    /// Records whether the river sound was started here, so PlaySound is issued once instead of
    /// every update and StopSound only when it is playing.
    /// </summary>
    private bool m_playingRiverSound = false;
    public bool CanPlaySameSoundTwiceInARow = true;

    /// <summary>
    /// Starts as River, so the first drawn sound is rejected only if it is River.
    /// </summary>
    private EAmbientSounds m_previousSound =  EAmbientSounds.River;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        PlayRiverSound();
    }

    /// <summary>
    /// Start river sound if river is present, stop it otherwise
    /// </summary>
    private void PlayRiverSound()
    {
        if(MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.River))
        {
            if (m_playingRiverSound)
            {
                return;
            }
            m_playingRiverSound = true;
            // The river sound is attached to the board's tile parent object.
            MonoSingleton<SoundManager>.Instance.PlaySound(EAmbientSounds.River.GetKey(), MonoSingleton<GameManager>.Instance.Game.Board.m_TileParent.gameObject);
        }
        else if(m_playingRiverSound)
        {
            m_playingRiverSound = false;
            MonoSingleton<SoundManager>.Instance.StopSound(EAmbientSounds.River.GetKey());
        }
    }

    private Tile GetVisibleTile(System.Collections.Generic.List<Tile> data)
    {
        for (int cptData = 0; cptData < data.Count; cptData++)
        {
            if (data[cptData].gameObject.GetComponentInChildren<MeshRenderer>().isVisible)
            {
                return data[cptData];
            }
        }
        return null;
    }

    protected override EAmbientSounds GetNextSound()
    {
        var _soundTocheck = base.GetNextSound();

        // Before any abbey, road or castle is on the board, Peasants is returned every time and
        // m_previousSound is left unchanged, so the repeat rule does not apply yet.
        if(!MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedAbbey()&& 
            !MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedRoad()&&
            !MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedCastle())
        {
            return EAmbientSounds.Peasants;
        }

        // A repeat of the previous pick forces a fresh draw by recursion; e.g. previous Church,
        // draw Church, the redraw gives Birds, which is accepted and stored.
        if (_soundTocheck == m_previousSound)
        {
            return GetNextSound(); ;
        }

        // Church needs a played abbey, Roads a played road and Peasants a played castle; any other
        // sound, such as Birds, passes unchecked. A failed check redraws through a recursive call,
        // whose accepted result is stored there.
        switch(_soundTocheck)
        {
            case EAmbientSounds.Church:
                if(!MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedAbbey())
                {
                    return GetNextSound();
                }
                break;
            case EAmbientSounds.Roads:
                if (!MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedRoad())
                {
                    return GetNextSound();
                }
                break;
            case EAmbientSounds.Peasants:
                if (!MonoSingleton<GameManager>.Instance.Game.Board.HasPlayedCastle())
                {
                    return GetNextSound();
                }
                break;
        }

        m_previousSound = _soundTocheck;
        return _soundTocheck;
    }
}
