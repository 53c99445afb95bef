public enum ETileAttribute
{
}
