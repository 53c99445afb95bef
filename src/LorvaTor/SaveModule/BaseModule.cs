using UnityEngine;

namespace LorvaTor.SaveModule
{
    /// <summary>
    /// A module component that sets up one service when it wakes, with a description for the
    /// inspector.
    /// </summary>
    public abstract class BaseModule : MonoBehaviour
    {
        protected virtual void Awake()
        {
            Initialize();
        }

        protected abstract void Initialize();

        public abstract string GetModuleDescription();
    }
}
