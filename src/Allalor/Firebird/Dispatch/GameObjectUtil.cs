using UnityEngine;

namespace Allalor.Firebird.Dispatch
{
    public static class GameObjectUtil
    {
        /// <summary>
        /// A new named GameObject that outlives scene loads.
        /// </summary>
        public static GameObject CreateStatic(string aName)
        {
            var gameObject = new GameObject(aName);
            Object.DontDestroyOnLoad(gameObject);
            return gameObject;
        }
    }
}
