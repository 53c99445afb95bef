/// <summary>
/// Camera priority enum, whose only declared value is LOW.
/// </summary>
public enum CAM_PRIORITY
{
    LOW
}
