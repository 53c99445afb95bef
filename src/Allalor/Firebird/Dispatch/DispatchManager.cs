/*
 * A manager that creates Dispatcher components, each on a new GameObject parented under the
 * manager. Init creates the Main dispatcher. GetFromPool reuses the one dispatcher kept by
 * SetInPool, or creates a new one when the pool is empty. The forced debug mode is applied only
 * when a dispatcher is created.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Central point to manage all layers' event dispatchers.
    /// </summary>
    public class DispatchManager : AbstractManager
    {
        public Dispatcher Main { get; private set; }

        [SerializeField]
        private bool m_IsDebugModeForced;

        /// <summary>
        /// The chain limit used by the single-argument CreateDispatcher, and so by Main.
        /// </summary>
        [SerializeField]
        private int m_DefaultMaximumChainLength = 16;


        private readonly List<Dispatcher> m_DispatchersPool = new List<Dispatcher>(4);

        protected override void Init()
        {
            Main = CreateDispatcher("MainDispatcher");
        }

        public Dispatcher CreateDispatcher(string aInstanceName)
        {
            return CreateDispatcher(aInstanceName, m_DefaultMaximumChainLength);
        }

        public Dispatcher CreateDispatcher(string aInstanceName, int aMaximumStackAllowed)
        {
            var gameObject = GameObjectUtil.CreateStatic(aInstanceName);
            // Parenting under the manager means the dispatcher's object is destroyed along with
            // the manager.
            gameObject.transform.SetParent(transform, false);
            var dispatcher = gameObject.AddComponent<Dispatcher>();

            dispatcher.SetName(aInstanceName);
            dispatcher.SetMaximumStackAllowed(aMaximumStackAllowed);
            // Runs after SetName because the recorder copies the instance name when it is created.
            dispatcher.SetDebugMode(m_IsDebugModeForced);

            return dispatcher;
        }

        public Dispatcher GetFromPool(string aInstanceName, int aMaximumStackAllowed)
        {
            int count = m_DispatchersPool.Count;
            if (count == 0)
            {
                return CreateDispatcher(aInstanceName, aMaximumStackAllowed);
            }

            Dispatcher result = m_DispatchersPool[count - 1];
            m_DispatchersPool.RemoveAt(count - 1);

            // A reused dispatcher gets a new name and limit, but it keeps its listeners, its debug
            // mode, and any recorder named after its old name.
            result.SetName(aInstanceName);
            result.SetMaximumStackAllowed(aMaximumStackAllowed);

            return result;
        }

        public void SetInPool(Dispatcher aDispatcher)
        {
            // The pool holds at most one dispatcher; storing a new one drops the previous one from
            // the list, while its GameObject stays under the manager.
            m_DispatchersPool.Clear();
            m_DispatchersPool.Add(aDispatcher);
        }
    }
}
