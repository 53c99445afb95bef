/*
 * Spins an object about a randomly drifting axis for a set time, then eases it toward a fixed
 * target orientation. StartAutoritation arms both phases, and Update compares Time.time with the
 * stored end time each frame to pick one.
 */
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Utils
{
    public class AutoRotation : MonoBehaviour
    {
        public float smooth = 2f;
        public float smoothAutoration = 10f;

        /// <summary>
        /// Starting at float.MinValue means that before any call Update only slerps toward the
        /// identity rotation.
        /// </summary>
        private float _endTimeRotation = float.MinValue;
        private Quaternion _targetQuaternion = Quaternion.identity;

        private Vector3 _randomDirection = Vector3.zero;

        void Update()
        {
            if (Time.time < _endTimeRotation)
            {
                transform.Rotate(_randomDirection * smoothAutoration);

                // The axis drifts by a random unit vector scaled by frame time, so the spin
                // wanders rather than holding one axis.
                _randomDirection += Random.onUnitSphere * Time.deltaTime * smooth;
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, _targetQuaternion, Time.deltaTime * smooth);
            }
        }

        public void StartAutoritation(float duration, Vector3 targetRotation)
        {
            _randomDirection = Random.onUnitSphere;
            _endTimeRotation = Time.time + duration;

            _targetQuaternion = Quaternion.Euler(targetRotation);
        }
    }
}
