/*
 * The store save data: one bought flag per expansion and platform, and the last known USD rate.
 * IsBuy is the one purchase check: it reads the flags of the running platform (Android, iOS, or
 * the Steam flags on desktop, whose Traders & Builders flag is the iOS one, as the store resets name it).
 * The base game needs no purchase.
 */
using System.IO;

using UnityEngine;

using Allalor.Igloo.SaveGame.Serialization;

public class IAPStoreData : ISerializable<IAPStoreData>
{
    /// <summary>
    /// Bought flags for Android, one per expansion; the order of every field here is also the saved
    /// binary layout.
    /// </summary>
    public bool m_Android_Buy_Abbot;
    public bool m_Android_Buy_River;
    public bool m_Android_Buy_InnsNCath;
    public bool m_Android_Buy_TradersNBuilders;
    public bool m_Android_Buy_PrincessNDrangon;
    public bool m_IOS_Buy_Abbot;
    public bool m_IOS_Buy_River;
    public bool m_IOS_Buy_InnsNCath;
    public bool m_IOS_Buy_TradersNBuilders;
    public bool m_IOS_Buy_PrincessNDrangon;
    public bool m_Steam_Buy_Abbot;
    public bool m_Steam_Buy_River;
    public bool m_Steam_Buy_InnsNCath;
    public bool m_Steam_Buy_PrincessNDrangon;
    /// <summary>
    /// The last known USD rate, saved and read as a double after all the flags.
    /// </summary>
    public double m_USD_CurrencyRate;

    /// <summary>
    /// Classic returns true before any flag is read; every other version selects the platform's
    /// flag set and reads one flag through Flag, so River on iOS returns m_IOS_Buy_River.
    /// </summary>
    public bool IsBuy(EGameVersion aVersion)
    {
        if (aVersion == EGameVersion.Classic)
        {
            return true;
        }
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return Flag(aVersion, m_Android_Buy_Abbot, m_Android_Buy_River, m_Android_Buy_InnsNCath, m_Android_Buy_TradersNBuilders, m_Android_Buy_PrincessNDrangon);
            case RuntimePlatform.IPhonePlayer:
                return Flag(aVersion, m_IOS_Buy_Abbot, m_IOS_Buy_River, m_IOS_Buy_InnsNCath, m_IOS_Buy_TradersNBuilders, m_IOS_Buy_PrincessNDrangon);
            // Every platform other than Android and iPhone, editors included, falls here and uses
            // the Steam set.
            default:
                return Flag(aVersion, m_Steam_Buy_Abbot, m_Steam_Buy_River, m_Steam_Buy_InnsNCath, m_IOS_Buy_TradersNBuilders, m_Steam_Buy_PrincessNDrangon);
        }
    }

    /// <summary>
    /// Maps a version to the matching argument; None, Classic, Last and any value outside the enum
    /// return false.
    /// </summary>
    private static bool Flag(EGameVersion aVersion, bool aAbbot, bool aRiver, bool aInnsNCath, bool aTradersNBuilders, bool aPrincessNDrangon)
    {
        switch (aVersion)
        {
            case EGameVersion.Abbot: return aAbbot;
            case EGameVersion.River: return aRiver;
            case EGameVersion.InnsAndCathedrals: return aInnsNCath;
            case EGameVersion.TradersAndBuilders: return aTradersNBuilders;
            case EGameVersion.PrincessNDrangon: return aPrincessNDrangon;
            default: return false;
        }
    }

    /// <summary>
    /// Marks the expansion bought on the running platform.
    /// </summary>
    public void BuyItem(EGameVersion aVersion)
    {
        // The platform is read on each call; anything that is not Android or iPhone counts as
        // Steam.
        bool android = Application.platform == RuntimePlatform.Android;
        bool ios = Application.platform == RuntimePlatform.IPhonePlayer;
        switch (aVersion)
        {
            case EGameVersion.Abbot:
                if (android) m_Android_Buy_Abbot = true; else if (ios) m_IOS_Buy_Abbot = true; else m_Steam_Buy_Abbot = true;
                break;
            case EGameVersion.River:
                if (android) m_Android_Buy_River = true; else if (ios) m_IOS_Buy_River = true; else m_Steam_Buy_River = true;
                break;
            case EGameVersion.InnsAndCathedrals:
                if (android) m_Android_Buy_InnsNCath = true; else if (ios) m_IOS_Buy_InnsNCath = true; else m_Steam_Buy_InnsNCath = true;
                break;
            case EGameVersion.TradersAndBuilders:
                // Every non-Android platform sets the iOS flag here, the same flag IsBuy reads on
                // both iOS and desktop, so a desktop purchase stays visible.
                if (android) m_Android_Buy_TradersNBuilders = true; else m_IOS_Buy_TradersNBuilders = true;
                break;
            case EGameVersion.PrincessNDrangon:
                if (android) m_Android_Buy_PrincessNDrangon = true; else if (ios) m_IOS_Buy_PrincessNDrangon = true; else m_Steam_Buy_PrincessNDrangon = true;
                break;
        }
    }

    #region ISerializable
    /// <summary>
    /// Always 0; ReadBinary ignores aVersion, so every stored record must keep this exact layout.
    /// </summary>
    public int CurVersion { get { return 0; } }

    /// <summary>
    /// Reads all fifteen values, fourteen flags and then the rate, in the order WriteBinary writes
    /// them; changing either order alone misreads saved data. The result is this same object,
    /// filled in.
    /// </summary>
    public IAPStoreData ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        SerializerValue<bool>.Read(aBinReader, out m_Android_Buy_Abbot);
        SerializerValue<bool>.Read(aBinReader, out m_Android_Buy_River);
        SerializerValue<bool>.Read(aBinReader, out m_Android_Buy_InnsNCath);
        SerializerValue<bool>.Read(aBinReader, out m_Android_Buy_TradersNBuilders);
        SerializerValue<bool>.Read(aBinReader, out m_Android_Buy_PrincessNDrangon);
        SerializerValue<bool>.Read(aBinReader, out m_IOS_Buy_Abbot);
        SerializerValue<bool>.Read(aBinReader, out m_IOS_Buy_River);
        SerializerValue<bool>.Read(aBinReader, out m_IOS_Buy_InnsNCath);
        SerializerValue<bool>.Read(aBinReader, out m_IOS_Buy_TradersNBuilders);
        SerializerValue<bool>.Read(aBinReader, out m_IOS_Buy_PrincessNDrangon);
        SerializerValue<bool>.Read(aBinReader, out m_Steam_Buy_Abbot);
        SerializerValue<bool>.Read(aBinReader, out m_Steam_Buy_River);
        SerializerValue<bool>.Read(aBinReader, out m_Steam_Buy_InnsNCath);
        SerializerValue<bool>.Read(aBinReader, out m_Steam_Buy_PrincessNDrangon);
        SerializerValue<double>.Read(aBinReader, out m_USD_CurrencyRate);

        return this;
    }

    /// <summary>
    /// The write order must mirror ReadBinary field for field.
    /// </summary>
    public void WriteBinary(BinaryWriter aBinWriter)
    {
        SerializerValue<bool>.Write(aBinWriter, m_Android_Buy_Abbot);
        SerializerValue<bool>.Write(aBinWriter, m_Android_Buy_River);
        SerializerValue<bool>.Write(aBinWriter, m_Android_Buy_InnsNCath);
        SerializerValue<bool>.Write(aBinWriter, m_Android_Buy_TradersNBuilders);
        SerializerValue<bool>.Write(aBinWriter, m_Android_Buy_PrincessNDrangon);
        SerializerValue<bool>.Write(aBinWriter, m_IOS_Buy_Abbot);
        SerializerValue<bool>.Write(aBinWriter, m_IOS_Buy_River);
        SerializerValue<bool>.Write(aBinWriter, m_IOS_Buy_InnsNCath);
        SerializerValue<bool>.Write(aBinWriter, m_IOS_Buy_TradersNBuilders);
        SerializerValue<bool>.Write(aBinWriter, m_IOS_Buy_PrincessNDrangon);
        SerializerValue<bool>.Write(aBinWriter, m_Steam_Buy_Abbot);
        SerializerValue<bool>.Write(aBinWriter, m_Steam_Buy_River);
        SerializerValue<bool>.Write(aBinWriter, m_Steam_Buy_InnsNCath);
        SerializerValue<bool>.Write(aBinWriter, m_Steam_Buy_PrincessNDrangon);
        SerializerValue<double>.Write(aBinWriter, m_USD_CurrencyRate);
    }
    #endregion ISerializable
}
