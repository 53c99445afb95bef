public enum ECameraCategoryType
{
    Gameplay
}
