namespace allalor.screenmanager
{
    /// <summary>
    /// Marks the manager that attaches and removes screens.
    /// </summary>
    public interface IScreenManager
    {
    }
}
