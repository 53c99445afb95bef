/*
 * Checks a Dispatcher made by a DispatchManager component. A listener gets commands and reports
 * through the interfaces it is registered under, and unregistering one interface stops only that
 * kind. A listener that nothing else references receives nothing after a garbage collection, and a
 * re-entrant broadcast past the nesting limit throws without blocking later broadcasts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Allalor.Firebird.Dispatch;
using UnityEngine;
using Xunit;

[Collection("Application")]
public class DispatchTests
{
    private sealed class Listener : IDispatchListener
    {
        public readonly List<string> Received;
        public Action Then;
        public Listener(List<string> aReceived) { Received = aReceived; }
        public void OnCommandReceived(Dispatch aCommand) { Received.Add(aCommand.DispatchType + " " + (int)aCommand.DispatchId + " " + aCommand.Parameter); Then?.Invoke(); }
        public void OnReportReceived(Dispatch aReport) { Received.Add(aReport.DispatchType + " " + (int)aReport.DispatchId + " " + aReport.Parameter); }
    }

    /// <summary>
    /// Keeps the new Listener out of the test method's frame so that no local holds it, leaving
    /// GC.Collect free to reclaim it if the dispatcher does not keep it alive.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterUnreferenced(Dispatcher aDispatcher, List<string> aReceived)
    {
        aDispatcher.Register(new Listener(aReceived));
    }

    [Fact]
    public void DispatcherBroadcastsToRegisteredListenersAndSkipsCollectedOnes()
    {
        Dispatcher dispatcher = new GameObject("DispatchManager").AddComponent<DispatchManager>().CreateDispatcher("test");

        var kept = new Listener(new List<string>());
        var lost = new List<string>();
        dispatcher.Register(kept);
        // The expected list shows each command once, so registering the same object again adds no
        // second delivery.
        dispatcher.Register((ICommandDispatchListener)kept);
        RegisterUnreferenced(dispatcher, lost);
        GC.Collect();
        GC.WaitForPendingFinalizers();

        dispatcher.BroadcastCommand((EDispatchId)3, "go");
        dispatcher.BroadcastReport((EDispatchId)4);
        // Only the report side is removed: report 5 is not received, but command 6 still is.
        dispatcher.Unregister((IReportDispatchListener)kept);
        dispatcher.BroadcastReport((EDispatchId)5, 1, 2);
        dispatcher.BroadcastCommand((EDispatchId)6, 1, 2);

        // A missing parameter prints as nothing after the id, and two parameters arrive as an
        // object array whose ToString is "System.Object[]".
        Assert.Equal(new[] { "COMMAND 3 go", "REPORT 4 ", "COMMAND 6 System.Object[]" }, kept.Received);
        Assert.Empty(lost);

        // A listener that broadcasts again from its callback, past the nesting limit: that broadcast fails, the next ones run.
        kept.Then = () => dispatcher.BroadcastCommand((EDispatchId)7);
        // Each callback broadcasts again from inside the last one until the nesting limit makes
        // the outermost call throw.
        Assert.Throws<InvalidOperationException>(() => dispatcher.BroadcastCommand((EDispatchId)7));
        kept.Then = null;
        dispatcher.BroadcastCommand((EDispatchId)8, "after");
        Assert.Equal("COMMAND 8 after", kept.Received[kept.Received.Count - 1]);
        // Keeps kept reachable up to here, so the collection above can only take the unreferenced
        // listener.
        GC.KeepAlive(kept);
    }
}
