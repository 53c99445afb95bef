namespace allalor.screenmanager
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Screen camera.
    /// </summary>
    [Serializable]
    public class ScreenCamera
    {
        /// <summary>
        /// The unity camera.
        /// </summary>
        public Camera Camera;

        /// <summary>
        /// The screen layer priority.
        /// </summary>
        public int ScreenLayerPriority;

        /// <summary>
        /// Sets the screen layer.
        /// </summary>
        /// <param name="aLayerDepth">A layer depth.</param>
        public void SetScreenLayer(int aLayerDepth)
        {
            if (this.Camera != null)
            {
                this.Camera.depth = aLayerDepth + (aLayerDepth * BaseScreen.ScreenLayerMultiplier) + ScreenLayerPriority;
            }
        }

        /// <summary>
        /// Sets the screen camera layer mask. It will create a copy of the array since it is serialized types.
        /// </summary>
        public void SetScreenCameraLayerMask()
        {
            SetScreenCameraLayerMask("HUD", "UI");
        }

        /// <summary>
        /// Sets the screen camera layer mask.
        /// </summary>
        /// <param name='layerNames'>
        /// A params list of coma separated layer name strings. For example: "GUI", "GUI2", "DefaultGUI" or "GUI2","GUI3"
        /// </param>
        public void SetScreenCameraLayerMask(params string[] layerNames)
        {
            if (layerNames != null && layerNames.Length > 0 && this.Camera != null)
            {
                Camera.cullingMask = LayerMask.GetMask(layerNames);
            }
        }
    }
}
