using UnityEngine;

namespace Allalor.Igloo.CheatManager.Unity
{
    public static class TransformExtension
    {
        public static void SetLayerOnChildrenExt(this Transform aTarget, int aLayerValue, bool aSetOnSelfToo = true)
        {
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
            if (aSetOnSelfToo)
            {
                aTarget.gameObject.layer = aLayerValue;
            }

            foreach (Transform lChild in aTarget)
            {
                lChild.SetLayerOnChildrenExt(aLayerValue);
            }
#endif
        }
        
        public static Transform FindChildByNameExt(this Transform aTarget, string aName)
        {
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
            if (aTarget.name == aName)
            {
                return aTarget;
            }
            foreach (Transform lChild in aTarget)
            {
                var lFoundChild = lChild.FindChildByNameExt(aName);
                if (lFoundChild != null)
                {
                    return lFoundChild;
                }
            }
#endif
            //did not find a matching child
            return null;
        }
    }
}
