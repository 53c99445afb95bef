/*
 * Holds a player's lifetime game counters, preferred color, offline name and rate-popup
 * bookkeeping, and converts them to and from a binary stream through the SerializerValue helpers.
 * ReadBinary and WriteBinary walk the same thirteen fields in the same order, so the byte layout
 * is defined only by that sequence. The six game counters are also compared with remote values and
 * overwritten by the cloud synchronization code.
 */
using System.IO;
using Allalor.Igloo.SaveGame.Serialization;

public class ProfileData : Allalor.Igloo.SaveGame.Serialization.ISerializable<ProfileData>
{
    public int m_GameWon = 0;
    public int m_LifeTimePts = 0;
    public int m_TotalRoads = 0;
    public int m_TotalCastles = 0;
    public int m_TotalAbbeys = 0;
    public int m_GamePlayed = 0;
    public int m_FavoriteColor;
    public string m_OfflinePlayerName;
    public bool m_IsLastGameWon = false;

    public bool m_ShouldRatePopupBeShown;
    public bool m_ShouldRatePopupBeShownLater = false;
    public int m_NbGamesPlayedLastTimeRatePopupShown = 0;
    public long m_LastTimeRatePopupDisplayed = 0;

    public ProfileData() {}
    
    #region Serialization
    public int CurVersion { get { return 0; } }

    /// <summary>
    /// Fills this instance in place and returns it. aVersion is never consulted, so every stream is
    /// parsed with the one layout that CurVersion 0 stands for. Reads must stay in exactly the
    /// order WriteBinary writes, because nothing in the stream marks which field comes next.
    /// </summary>
    public ProfileData ReadBinary(BinaryReader aBinReader, int aVersion)
	{
		SerializerValue<int>.Read(aBinReader, out m_GameWon);
        SerializerValue<int>.Read(aBinReader, out m_LifeTimePts);
		SerializerValue<int>.Read(aBinReader, out m_TotalRoads);
		SerializerValue<int>.Read(aBinReader, out m_TotalCastles);
        SerializerValue<int>.Read(aBinReader, out m_TotalAbbeys);
        SerializerValue<int>.Read(aBinReader, out m_GamePlayed);
        SerializerValue<int>.Read(aBinReader, out m_FavoriteColor);
		SerializerValue<string>.Read(aBinReader, out m_OfflinePlayerName);
        SerializerValue<bool>.Read(aBinReader, out m_IsLastGameWon);

        SerializerValue<bool>.Read(aBinReader, out m_ShouldRatePopupBeShown);
        SerializerValue<bool>.Read(aBinReader, out m_ShouldRatePopupBeShownLater);
        SerializerValue<int>.Read(aBinReader, out m_NbGamesPlayedLastTimeRatePopupShown);
        SerializerValue<long>.Read(aBinReader, out m_LastTimeRatePopupDisplayed);

        return this;
	}

    /// <summary>
    /// Writes the same thirteen fields as ReadBinary, in the same order. Adding, removing or
    /// reordering a field here changes the layout that existing saves are read with.
    /// </summary>
    public void WriteBinary(BinaryWriter aBinWriter)
	{
		SerializerValue<int>.Write(aBinWriter, m_GameWon);
        SerializerValue<int>.Write(aBinWriter, m_LifeTimePts);
		SerializerValue<int>.Write(aBinWriter, m_TotalRoads);
		SerializerValue<int>.Write(aBinWriter, m_TotalCastles);
		SerializerValue<int>.Write(aBinWriter, m_TotalAbbeys);
        SerializerValue<int>.Write(aBinWriter, m_GamePlayed);
        SerializerValue<int>.Write(aBinWriter, m_FavoriteColor);
		SerializerValue<string>.Write(aBinWriter, m_OfflinePlayerName);
        SerializerValue<bool>.Write(aBinWriter, m_IsLastGameWon);

        SerializerValue<bool>.Write(aBinWriter, m_ShouldRatePopupBeShown);
        SerializerValue<bool>.Write(aBinWriter, m_ShouldRatePopupBeShownLater);
        SerializerValue<int>.Write(aBinWriter, m_NbGamesPlayedLastTimeRatePopupShown);
        SerializerValue<long>.Write(aBinWriter, m_LastTimeRatePopupDisplayed);
	}
	#endregion

    /// <summary>
    /// Zeroes only the six game counters. Favorite color, offline name, the last-game flag and the
    /// rate-popup fields keep their values.
    /// </summary>
    public void ResetProfilData()
    {
        m_GameWon = 0;
        m_LifeTimePts = 0;
        m_TotalRoads = 0;
        m_TotalCastles = 0;
        m_TotalAbbeys = 0;
        m_GamePlayed = 0;
    }
}
