using UnityEngine;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
namespace Allalor.Igloo.CheatManager.MonoExtention
{
    /// <summary>
    /// Exposes high performance properties inherited from a Unity MonoBehaviour, GameObject and Object.
    /// Use this instead of writing gameObject, transform or rectTransform in your MonoBehaviours derived script.
    /// A MonoBehaviour keeps a reference to its own GameObject & Transform but not to its RectTransform.
    /// Accessing these references will not cost any more than the Unity built-in version.
    /// However, unlike the Unity version, the variables are not global and therefore each object instanced will have its own gameObject, transform
    /// and rectTransform GameObject variable. It avoids the usage of the Unity native get_gameObject() or get_rectTransform() methods which are quite slow.
    /// </summary>
    public abstract class UnityBehaviour : MonoBehaviour
    {
        private GameObject m_CurrentGameObject;

        private Transform m_Transform;

        private RectTransform m_RectTransform;

        /// <summary>
        /// The GameObject that the component is attached to.
        /// A component is always attached to a GameObject.
        /// </summary>
        public new GameObject gameObject {
            get {
                if (m_CurrentGameObject == null)
                {
                    m_CurrentGameObject = base.gameObject;
                }

                return m_CurrentGameObject;
            }
        }

        /// <summary>
        /// The Transform attached to this GameObject.
        /// </summary>
        public new Transform transform {
            get {
                if (m_Transform == null)
                {
                    m_Transform = base.transform;
                }

                return m_Transform;
            }
        }

        /// <summary>
        /// The RectTransform attached to this GameObject.
        /// </summary>
        public RectTransform rectTransform {
            get {
                return m_RectTransform ?? (m_RectTransform = GetComponent<RectTransform>());
            }
        }

        protected void OnDestroy()
        {
            m_CurrentGameObject = null;
            m_Transform         = null;
            m_RectTransform     = null;
        }
    }
}
#endif
