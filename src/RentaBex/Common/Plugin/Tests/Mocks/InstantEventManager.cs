/*
 * Runs every queued action at once on the caller's stack, with its parameters. Code under test
 * therefore sees event effects synchronously and never has to pump a queue.
 */
using System;
using RentaBex.Common.Plugin.Manager.Event;

namespace RentaBex.Common.Plugin.Tests.Mocks
{
    public class InstantEventManager : IEventManager
    {
        public void QueueEvent(Action action)
        {
            action();
        }

        public void QueueEvent<T>(Action<T> action, T parameter)
        {
            action.Invoke(parameter);
        }

        public void QueueEvent<T, T2>(Action<T, T2> action, T parameter1, T2 parameter2)
        {
            action.Invoke(parameter1, parameter2);
        }
    }
}
