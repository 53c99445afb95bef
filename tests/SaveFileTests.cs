/*
 * Exercises a binary save format and the StorageFile load path. SaveItem, SaveItemPlus and
 * SavePoint are small serializable types. SaveProbe holds one field per serializer kind and writes
 * and reads them in the same fixed order, while SaveDictWriter produces the dictionary layout that
 * SerializerDictOfValueClass reads. The tests save a probe through StorageFile into a temporary
 * data folder for each test instance. They then check that loading reports the version the file
 * was written with, and that wrong passkeys, altered bytes and truncated files fail and log
 * errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Allalor.Igloo.SaveGame;
using Allalor.Igloo.SaveGame.Serialization;
using UnityEngine;
using Xunit;

public class SaveItem : ISerializable<SaveItem>
{
    public string Name = "";
    public int Count;

    public virtual int CurVersion { get { return 2; } }

    public virtual SaveItem ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        SerializerValue<string>.Read(aBinReader, out Name);
        // Count exists only from version 2 on. With aVersion 1 the reader stops after Name, and
        // Count keeps its current value, which is 0 on a new instance.
        if (aVersion > 1)
            SerializerValue<int>.Read(aBinReader, out Count);
        return this;
    }

    public virtual void WriteBinary(BinaryWriter aBinWriter)
    {
        SerializerValue<string>.Write(aBinWriter, Name);
        // Count is written unconditionally, so every newly written item has the version 2 layout.
        SerializerValue<int>.Write(aBinWriter, Count);
    }

    public override string ToString() { return GetType().Name + ":" + Name + ":" + Count; }
}

/// <summary>
/// Appends Extra after the base fields and inherits CurVersion 2. Read and write both call the base
/// first, so their byte orders match.
/// </summary>
public class SaveItemPlus : SaveItem
{
    public float Extra;

    public override SaveItem ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        base.ReadBinary(aBinReader, aVersion);
        SerializerValue<float>.Read(aBinReader, out Extra);
        return this;
    }

    public override void WriteBinary(BinaryWriter aBinWriter)
    {
        base.WriteBinary(aBinWriter);
        SerializerValue<float>.Write(aBinWriter, Extra);
    }

    public override string ToString() { return base.ToString() + ":" + Extra; }
}

public struct SavePoint : ISerializable<SavePoint>, IEquatable<SavePoint>
{
    public short X;
    public long Y;

    public int CurVersion { get { return 1; } }

    /// <summary>
    /// Reads X before Y, the order WriteBinary uses, and returns the struct's value after filling
    /// it.
    /// </summary>
    public SavePoint ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        SerializerValue<short>.Read(aBinReader, out X);
        SerializerValue<long>.Read(aBinReader, out Y);
        return this;
    }

    public void WriteBinary(BinaryWriter aBinWriter)
    {
        SerializerValue<short>.Write(aBinWriter, X);
        SerializerValue<long>.Write(aBinWriter, Y);
    }

    public bool Equals(SavePoint other) { return X == other.X && Y == other.Y; }

    public override string ToString() { return X + "," + Y; }
}

/// <summary>No dictionary serializer of the first commit writes; this writes the layout SerializerDictOfValueClass reads.</summary>
public class SaveDictWriter : Serialization
{
    public static void Write<K, V>(BinaryWriter aBinWriter, IDictionary<K, V> aDictionary) where V : class, ISerializable<V>
    {
        // Gives each distinct runtime type among the non-null values an index in first-seen order.
        // Its version is the CurVersion of the first value of that type.
        var table = new Dictionary<Type, IndexVersionItem>();
        // The Where filter runs lazily while the loop adds entries, so a type added for an earlier
        // value is skipped. With Sample's ByName, x (SaveItemPlus) gets index 0, y is null and
        // skipped, and z (SaveItem) gets index 1.
        foreach (V value in aDictionary.Values.Where(v => v != null && !table.ContainsKey(v.GetType())))
            table.Add(value.GetType(), new IndexVersionItem { Index = table.Count, Version = value.CurVersion });
        WriteTypeTable(aBinWriter, table);
        // The count includes null entries. Those get the NULL_ENTRY marker in place of a type
        // index, and no body follows them.
        SerializerValue<int>.Write(aBinWriter, aDictionary.Count);
        foreach (KeyValuePair<K, V> pair in aDictionary)
        {
            SerializerValue<K>.Write(aBinWriter, pair.Key);
            SerializerValue<int>.Write(aBinWriter, pair.Value == null ? NULL_ENTRY : table[pair.Value.GetType()].Index);
            if (pair.Value != null)
                pair.Value.WriteBinary(aBinWriter);
        }
    }
}

public class SaveProbe : ISerializable<SaveProbe>
{
    public int Number;
    public string Text = "";
    public bool Flag;
    public Vector3 Position;
    public List<int> Numbers = new List<int>();
    public List<SaveItem> Items = new List<SaveItem>();
    public List<SavePoint> Points = new List<SavePoint>();
    public Dictionary<string, SaveItem> ByName = new Dictionary<string, SaveItem>();
    public SaveItem Best = new SaveItem();
    public SavePoint Origin;

    public int CurVersion { get { return 3; } }

    /// <summary>
    /// Each value is read straight after the previous one, so this order must match WriteBinary
    /// exactly; reordering one method without the other misreads every later field.
    /// </summary>
    public SaveProbe ReadBinary(BinaryReader aBinReader, int aVersion)
    {
        SerializerValue<int>.Read(aBinReader, out Number);
        SerializerValue<string>.Read(aBinReader, out Text);
        SerializerValue<bool>.Read(aBinReader, out Flag);
        SerializerValue<Vector3>.Read(aBinReader, out Position);
        SerializerListOfValue<List<int>, int>.Read(aBinReader, out Numbers);
        SerializerListOfClass<List<SaveItem>, SaveItem>.Read(aBinReader, out Items);
        SerializerListOfStruct<List<SavePoint>, SavePoint>.Read(aBinReader, out Points);
        // The dictionary is read with SerializerDictOfValueClass but written with SaveDictWriter,
        // so the two layouts must agree.
        SerializerDictOfValueClass<Dictionary<string, SaveItem>, string, SaveItem>.Read(aBinReader, out ByName);
        SerializerClass<SaveItem>.Read(aBinReader, out Best);
        SerializerStruct<SavePoint>.Read(aBinReader, out Origin);
        return this;
    }

    public void WriteBinary(BinaryWriter aBinWriter)
    {
        SerializerValue<int>.Write(aBinWriter, Number);
        SerializerValue<string>.Write(aBinWriter, Text);
        SerializerValue<bool>.Write(aBinWriter, Flag);
        SerializerValue<Vector3>.Write(aBinWriter, Position);
        SerializerListOfValue<List<int>, int>.Write(aBinWriter, Numbers);
        SerializerListOfClass<List<SaveItem>, SaveItem>.Write(aBinWriter, Items);
        SerializerListOfStruct<List<SavePoint>, SavePoint>.Write(aBinWriter, Points);
        SaveDictWriter.Write(aBinWriter, ByName);
        SerializerClass<SaveItem>.Write(aBinWriter, Best);
        SerializerStruct<SavePoint>.Write(aBinWriter, Origin);
    }

    public override string ToString()
    {
        // Joins every field into one string so that two probes can be compared as text. Each
        // item's type name comes from SaveItem.ToString, and a null item or dictionary value
        // contributes an empty string.
        return string.Join("|", Number, Text, Flag, Position.x, Position.y, Position.z, string.Join(",", Numbers), string.Join(",", Items),
            string.Join(";", Points), string.Join(",", ByName.Select(p => p.Key + "=" + p.Value)), Best, Origin);
    }

    /// <summary>
    /// Covers edge values: a negative number, non-ASCII text, a null in the item list, and a
    /// subclass stored through the base type in the list, the dictionary and Best. It also has a
    /// long at its maximum and a null dictionary value.
    /// </summary>
    public static SaveProbe Sample()
    {
        return new SaveProbe
        {
            Number = -42, Text = "héllo", Flag = true, Position = new Vector3(1.5f, -2f, 3.25f),
            Numbers = new List<int> { 3, 1, 2 },
            Items = new List<SaveItem> { new SaveItem { Name = "a", Count = 1 }, null, new SaveItemPlus { Name = "b", Count = 2, Extra = 0.5f } },
            Points = new List<SavePoint> { new SavePoint { X = 1, Y = long.MaxValue }, new SavePoint { X = -1, Y = 7 } },
            ByName = new Dictionary<string, SaveItem> { { "x", new SaveItemPlus { Name = "x", Extra = 2f } }, { "y", null }, { "z", new SaveItem { Name = "z", Count = 9 } } },
            Best = new SaveItemPlus { Name = "best", Count = 5, Extra = 1.25f },
            Origin = new SavePoint { X = 4, Y = -4 }
        };
    }
}

/// <summary>
/// Tests in one xUnit collection do not run in parallel, which matters because each constructor
/// sets the data folder through a static Application method.
/// </summary>
[Collection("Application")]
public class SaveFileTests
{
    private readonly List<string> m_Errors = new List<string>();

    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own temporary folder and
    /// error list. Only error-level messages that mention this folder are collected.
    /// </summary>
    public SaveFileTests()
    {
        string folder = Directory.CreateTempSubdirectory("savefiles").FullName;
        Application.SetDataFolder(folder);
        Application.logMessageReceivedThreaded += (message, stack, type) => { if (type == LogType.Error && message.Contains(folder)) m_Errors.Add(message); };
    }

    /// <summary>
    /// The loader reads a new probe using the version it is given and passes both to aLoaded. The
    /// first writer calls aData on each save, and the third callback writes a freshly constructed
    /// probe.
    /// </summary>
    private StorageFile Make(Func<SaveProbe> aData, Action<SaveProbe, int> aLoaded, int aVersion = 3)
    {
        return new StorageFile("Default", "probe.data", aVersion, (f, r, v) => aLoaded(new SaveProbe().ReadBinary(r, v), v),
            (f, w) => aData().WriteBinary(w), (f, w) => new SaveProbe().WriteBinary(w));
    }

    [Fact]
    public void StorageFileHandsTheLoaderTheVersionTheFileWasWrittenWith()
    {
        int version = -1;
        // The file is saved with version 1 and loaded through a file created with version 4. The
        // loader receiving 1 shows the version comes from the file, and aLoaded can be null
        // because this file is only saved.
        Make(SaveProbe.Sample, null, 1).Save();
        Assert.True(Make(SaveProbe.Sample, (p, v) => version = v, 4).Load());
        Assert.Equal(1, version);
    }

    [Fact]
    public void WrongPasskeyAndDamagedFilesFailToLoadWithTheSecureFileErrors()
    {
        SaveProbe loaded = null;
        var file = Make(SaveProbe.Sample, (p, v) => loaded = p);
        file.Encrypted = true;
        file.Passkey = "pass";
        file.Save();
        // Built from the same folder and file names given in Make, so the bytes read and
        // overwritten here are the ones Load reads.
        string path = Path.Combine(Application.persistentDataPath, "Default", "probe.data");
        byte[] good = File.ReadAllBytes(path);

        // A wrong passkey may fail either in decryption or in the tamper check, so the pattern
        // accepts either error.
        file.Passkey = "wrong";
        Assert.False(file.Load());
        Assert.Matches("CryptographicException|tampered", m_Errors.Last());

        file.Passkey = "pass";
        byte[] bad = (byte[])good.Clone();
        bad[40] ^= 1; // inside the stored hash
        File.WriteAllBytes(path, bad);
        Assert.False(file.Load());
        Assert.Contains("SecureFile has been tampered with!", m_Errors.Last());

        bad = (byte[])good.Clone();
        bad[0] = 9; // layout version
        File.WriteAllBytes(path, bad);
        Assert.False(file.Load());
        Assert.Contains("Unsupported SecureFile layout version: 9.", m_Errors.Last());

        file.Encrypted = false;
        file.Save();
        // Keeps only the first 20 bytes of an unencrypted save, to check that a short file also
        // fails to load.
        File.WriteAllBytes(path, File.ReadAllBytes(path)[..20]);
        Assert.False(file.Load());
        // The loader callback never ran in any of the four failed loads, and exactly four errors
        // mentioning the folder were logged in total.
        Assert.Null(loaded);
        Assert.Equal(4, m_Errors.Count);
    }
}
