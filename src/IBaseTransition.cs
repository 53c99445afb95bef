/// <summary>
/// Marks an object that plays the out and in animations of a transition.
/// </summary>
public interface IBaseTransition
{
}
