/*
 * Tests the log, cache and type registry libraries directly, without booting the program. The
 * top-level probe classes serve as a log listener and as types for the registry to find. The log
 * test resets the static Log at its start and end, because its level and listeners persist between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using allalor.common.caching;
using allalor.common.log;
using allalor.common.log.listeners;
using allalor.common.typeregistry;
using Xunit;

/// <summary>
/// Records each message and its level in arrival order, so tests can compare what reached a
/// listener.
/// </summary>
public class LogProbe : LogListener
{
    public readonly List<string> Lines = new List<string>();
    public readonly List<LogLevel> Levels = new List<LogLevel>();

    public override void Write(string message, LogLevel level)
    {
        Lines.Add(message);
        Levels.Add(level);
    }
}

[RemoteClass(alias = "probe.Remote")]
public class RemoteProbe { }

public class PlainProbe { }

/// <summary>
/// Has no RemoteClass attribute, so it gets a registered name only through RebaseClass.
/// </summary>
public class RebasedProbe { }

[Collection("Application")]
public class CommonTests
{
    private sealed class Item
    {
        public int Id;
        public string Name;
        public Item(int aId, string aName) { Id = aId; Name = aName; }
    }

    [Fact]
    public void LogReachesListenersAtEachLevelAndFiltersBelowLevel()
    {
        Log.Reset();
        var probe = Log.AddListener<LogProbe>();
        Log.Level = LogLevel.TRACE;
        Log.Trace("t {0}", 1); Log.Debug("d"); Log.Info("i"); Log.Warning("w"); Log.Error("e"); Log.Fatal("f");
        // The six calls are made in the enum's value order, so the lists match only if each call
        // reached the probe once, with its own level.
        Assert.Equal(Enum.GetValues<LogLevel>(), probe.Levels);
        Assert.StartsWith("TRACE ", probe.Lines[0]);
        Assert.Contains(nameof(LogReachesListenersAtEachLevelAndFiltersBelowLevel), probe.Lines[0]);
        // A line begins with the level name, contains the calling method's name and ends with "- "
        // and the formatted message: "t {0}" with 1 gives "t 1".
        Assert.EndsWith("- t 1", probe.Lines[0]);

        probe.Levels.Clear();
        Log.Level = LogLevel.WARNING;
        Log.Trace("t"); Log.Debug("d"); Log.Info("i"); Log.Warning("w"); Log.Fatal("f");
        // At WARNING, Trace, Debug and Info are dropped; Error is not called in this round.
        Assert.Equal(new[] { LogLevel.WARNING, LogLevel.FATAL }, probe.Levels);

        Log.RemoveListener<LogProbe>();
        Log.Fatal("gone");
        Assert.Equal(2, probe.Levels.Count);
        Log.Reset();
        // Reset also restores the level to DEBUG.
        Assert.Equal(LogLevel.DEBUG, Log.Level);
    }

    [Fact]
    public void CacheStoresReturnsReplacesAndEvicts()
    {
        var cache = new Cache<Item, int>(i => i.Id);
        Item a = new Item(1, "x"), b = new Item(2, "y"), c = new Item(3, "x");
        cache.Upsert(a, b, c);
        // A secondary key added after items are stored still indexes them: a and c fall under "x".
        var byName = cache.AddSecondaryKey(i => i.Name);
        Assert.Same(b, cache[2]);
        Assert.Equal(new[] { a, c }, byName["x"]);

        var a2 = new Item(1, "y");
        // Upsert of a new object with key 1 replaces a and moves that key's entry in byName from
        // "x" to "y".
        cache.Upsert(a2);
        Assert.Same(a2, cache.Get(1));
        Assert.Equal(new[] { c }, byName["x"]);
        // Put refuses a different item under a key already used; putting the instance already
        // stored there raises no exception.
        Assert.Throws<ArgumentException>(() => cache.Put(new Item(2, "z")));
        cache.Put(b);

        // Keys by odd id but indexes only names other than "x": a2 (1, y) files under true, b (2,
        // y) under false, and c (3, x) is left out, so the batch for name y and odd id yields a2
        // alone.
        var byOddId = cache.AddSecondaryKey(i => i.Id % 2 == 1, i => i.Name != "x");
        Assert.Equal(new[] { a2 }, cache.CreateBatch().AddConstraint(byName, "y").AddConstraint(byOddId, true).Result);

        // Removal also clears the item from every secondary key.
        cache.Remove(1);
        Assert.Null(cache.Get(1));
        Assert.Equal(new[] { b }, byName["y"]);
        Assert.Empty(byOddId[true]);
        c.Name = "z"; // changed in place and stored again: filed under its new name only
        cache.Upsert(c);
        Assert.Empty(byName["x"]);
        Assert.Equal(new[] { c }, byName["z"]);
        // Clear empties the secondary keys as well.
        cache.Clear();
        Assert.Equal(0, cache.Count);
        Assert.Empty(byName["x"]);
    }

    [Fact]
    public void CacheLookupOfAnAbsentSecondaryValueAddsNoKey()
    {
        var cache = new Cache<Item, int>(i => i.Id);
        var byName = cache.AddSecondaryKey(i => i.Name);
        cache.Put(new Item(1, "x"));
        Assert.Empty(byName.Get("absent"));
        // Looking up an absent value answers empty without creating a key for it.
        Assert.Equal(new[] { "x" }, byName.Keys);
    }

    [Fact]
    public void TypeRegistryFindsRemoteClassesByTheirRegisteredName()
    {
        TypeRegistry.RegisterAssembly(typeof(RemoteProbe).Assembly);
        Assert.Equal(typeof(RemoteProbe), TypeRegistry.GetTypeFromClassName("probe.Remote"));
        Assert.Equal("probe.Remote", TypeRegistry.GetRegisteredClassName(typeof(RemoteProbe)));
        Assert.IsType<RemoteProbe>(TypeRegistry.CreateInstanceFromClassName("probe.Remote"));
        // A class without an alias is found by its full name.
        Assert.Equal(typeof(PlainProbe), TypeRegistry.GetTypeFromClassName(typeof(PlainProbe).FullName));
        // For an unknown name, the type lookup gives typeof(object), while creating an instance
        // gives null.
        Assert.Equal(typeof(object), TypeRegistry.GetTypeFromClassName("probe.Unknown"));
        Assert.Null(TypeRegistry.CreateInstanceFromClassName("probe.Unknown"));
    }

    [Fact]
    public void TypeRegistryRegistersAnAssemblyOnceSoARebaseStays()
    {
        TypeRegistry.RegisterAssembly(typeof(RebasedProbe).Assembly);
        TypeRegistry.RebaseClass(typeof(RebasedProbe), "probe.Rebased");
        // The second registration of the same assembly leaves the rebased name in place, and
        // RegisterType returns that current name.
        TypeRegistry.RegisterAssembly(typeof(RebasedProbe).Assembly);
        Assert.Equal(typeof(RebasedProbe), TypeRegistry.GetTypeFromClassName("probe.Rebased"));
        Assert.Equal("probe.Rebased", TypeRegistry.RegisterType(typeof(RebasedProbe)));
    }
}
