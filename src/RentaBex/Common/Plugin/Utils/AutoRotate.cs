/*
 * Spins its object about the local z axis by Speed degrees every physics step.
 */
using UnityEngine;

namespace RentaBex.Common.Plugin.Utils
{
	public class AutoRotate : MonoBehaviour
	{
		public float Speed = 1.0F;

		private void FixedUpdate ()
		{
			transform.Rotate(new Vector3(0F, 0F, Speed));
		}
	}
}
