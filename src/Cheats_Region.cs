/*
 * Debug cheats that forward to DebugRegionManager. They turn the field-to-parent-field and
 * castle-to-field lines on or off, with true as the default argument. They also toggle
 * step-by-step mode, log field region statistics, and draw or clear castle GUID labels.
 */
using Allalor.Igloo.CheatManager;
using UnityEngine;

public class Cheats_Region : MonoBehaviour
{
    [Cheat("Region", "Field to parent field", false, new object[] { true }, 0)]
    public static void SetActiveLine_FieldToPArentField(bool IsActive)
    {
        DebugRegionManager.Instance.SetActiveLines_FieldToParentField(IsActive);
    }

    [Cheat("Region", "Castle to field", false, new object[] { true }, 0)]
    public static void SetActiveLine_CastleToField(bool IsActive)
    {
        DebugRegionManager.Instance.SetActiveLines_CastleToField(IsActive);
    }

    [Cheat("Region", "Active Step By Step mode", false)]
    public static void ActiveStepByStep()
    {
        // Reads the current flag and passes its negation, so each call flips step-by-step mode.
        DebugRegionManager.Instance.Cheat_StepByStep(!DebugRegionManager.Instance.m_Cheat_StepByStep);
    }

    [Cheat("Region", "Log Field stats", false)]
    public static void LogField()
    {
        DebugRegionManager.Instance.LogFieldRegionStats();
    }

    [Cheat("Region", "Display Castle GUID", false)]
    public static void DisplayCastleGUID()
    {
        DebugRegionManager.Instance.DrawCastleGuids();
    }

    [Cheat("Region", "Hide Castle GUID", false)]
    public static void HideCastleGUID()
    {
        DebugRegionManager.Instance.CleanCastleGuids();
    }
}
