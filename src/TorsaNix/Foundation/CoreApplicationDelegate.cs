/*
 * Declares a component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace TorsaNix.Foundation
{
    public class CoreApplicationDelegate : MonoBehaviour
    {
    }
}
