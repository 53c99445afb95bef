/// <summary>
/// Names five ambient sounds, Birds to Roads, valued 0 to 4 in order.
/// </summary>
public enum EAmbientSounds
{
    Birds,
    Church,
    Peasants,
    River,
    Roads
}
