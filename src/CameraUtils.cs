/*
 * A static, application-wide registry holding at most one Camera per camera category. Registering
 * the Gameplay category also caches that camera's CameraController in GameplayCamera. Lookups for
 * unregistered categories return null.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CameraUtils
{
  static Dictionary<ECameraCategoryType, Camera> mCameras = new Dictionary<ECameraCategoryType, Camera>();

  public static CameraController GameplayCamera {get; private set;}
  /// <summary>
  /// A repeat registration for a category is ignored unless overrideExisting is true.
  /// GameplayCamera is still reassigned from the new camera in either case.
  /// </summary>
  public static void RegisterCamera(ECameraCategoryType aTypeOfCamera, Camera aCameraToRegister, bool overrideExisting = false)
  {
    if (!mCameras.ContainsKey(aTypeOfCamera))
    {
      mCameras.Add(aTypeOfCamera, aCameraToRegister);
    }
    else if (overrideExisting)
    {
      mCameras[aTypeOfCamera] = aCameraToRegister;
    }

    if (aTypeOfCamera == ECameraCategoryType.Gameplay)
    {
      GameplayCamera = aCameraToRegister.gameObject.GetComponent<CameraController>();
    }
  }

  public static void UnregisterCamera(ECameraCategoryType aTypeOfCamera)
  {
    if (mCameras.ContainsKey(aTypeOfCamera))
    {
      mCameras.Remove(aTypeOfCamera);
    }
  }

  public static Camera GetCamera(ECameraCategoryType aTypeOfCamera)
  {
    if (mCameras.ContainsKey(aTypeOfCamera))
    {
      return mCameras[aTypeOfCamera];
    }
    else
    {
      return null;
    }
  }

  public static void ClearAllCameras()
  {
    // Replaces the dictionary instead of clearing it; GameplayCamera keeps its last value.
    mCameras = new Dictionary<ECameraCategoryType, Camera>();
  }
}
