/*
 * Small GameObject helpers: Instantiate strips the "(Clone)" suffix Unity adds to copies, while
 * InstantiateWithName replaces the whole name.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    private const string NAME_CHARACTERS_TO_CLEAN = "(Clone)";

    public static void CleanName(this GameObject aInstance)
    {
        aInstance.name = aInstance.name.Replace(NAME_CHARACTERS_TO_CLEAN, string.Empty);
    }

    public static GameObject Instantiate(this GameObject aInstance)
    {
        var go = Object.Instantiate(aInstance);
        go.CleanName();

        return go;
    }

    public static GameObject InstantiateWithName(this GameObject aInstance, string aName)
    {
        var go = Object.Instantiate(aInstance);
        go.name = aName;

        return go;
    }

    public static bool IsDestroyed(this GameObject gameObject)
    {
        // Unity overloads == so that a destroyed object equals null while its C# reference is
        // still non-null, and this tells that case apart from a true null.
        return gameObject == null && !ReferenceEquals(gameObject, null);
    }

    public static bool IsDestroyed(this Transform t)
    {
        return t == null && !ReferenceEquals(t, null);
    }
}
