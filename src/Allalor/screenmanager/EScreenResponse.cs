/*
 * Declares the screen responses; Cancel is the only value.
 */
namespace allalor.screenmanager
{
    public enum EScreenResponse
    {
        Cancel
    }
}
