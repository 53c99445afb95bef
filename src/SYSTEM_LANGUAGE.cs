// Values of SettingsData.m_Language (IglooSaveGameManager: 0 English, 1 French, 3 German).
public enum SYSTEM_LANGUAGE
{
    ENGLISH = 0,
    FRENCH = 1,
    GERMAN = 3
}
