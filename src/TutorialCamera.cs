/*
 * Copies the main camera's position and rotation every frame, so this object follows it.
 */
using UnityEngine;

public class TutorialCamera : MonoBehaviour {

    private void Update()
    {
        this.transform.position = Camera.main.transform.position;
        this.transform.rotation = Camera.main.transform.rotation;
    }
}
