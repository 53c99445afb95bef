// Values of SettingsData.m_Quality (CameraTarget treats 2 as high).
public enum EGraphicsQuality
{
    Low,
    Medium,
    High
}
