namespace allalor.screenmanager
{
    /// <summary>
    /// Marks a screen that the screen manager attaches.
    /// </summary>
    public interface IBaseScreen
    {
    }
}
