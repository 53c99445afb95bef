/*
 * Hands an action, with up to two parameters, to whoever runs queued events.
 */
using System;

namespace RentaBex.Common.Plugin.Manager.Event
{
    public interface IEventManager
    {
        void QueueEvent(Action action);

        void QueueEvent<T>(Action<T> action, T parameter);

        void QueueEvent<T, T2>(Action<T, T2> action, T parameter1, T2 parameter2);
    }
}
