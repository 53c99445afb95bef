public enum EScreenLayer
{
}
