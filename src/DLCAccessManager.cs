/*
 * Singleton exposing one read-only unlock flag per expansion. Each flag reads a serialized private
 * field, so its value comes from serialized component data. Nothing in this class writes these
 * fields.
 */
using UnityEngine;

public class DLCAccessManager : MonoSingleton<DLCAccessManager>
{
    [SerializeField] private bool _IsAbbotUnlocked;
    [SerializeField] private bool _IsRiverUnlocked;
    [SerializeField] private bool _IsInnNCathedralUnlocked;
    [SerializeField] private bool _IsTradersNBuildersUnlocked;
    [SerializeField] private bool _IsPrincessNDrangonUnlocked;

    public bool IsAbbotUnlocked { get { return _IsAbbotUnlocked; } }
    public bool IsRiverUnlocked { get { return _IsRiverUnlocked; } }
    public bool IsInnNCathedralUnlocked { get { return _IsInnNCathedralUnlocked; } }
    public bool IsTradersNBuildersUnlocked { get { return _IsTradersNBuildersUnlocked; } }
    public bool IsPrincessNDrangonUnlocked { get { return _IsPrincessNDrangonUnlocked; } }

    /// <summary>
    /// No setup is done here, so the flags keep their serialized values.
    /// </summary>
    protected override void Init()
    {
    }    
}
