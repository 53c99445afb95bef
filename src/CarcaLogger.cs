/*
 * Filters Unity console output by category through static methods that consult one scene instance.
 * The instance registers itself in Start. Its serialized list then decides, per category, whether
 * Log, LogWarning and LogError pass the message on to Debug. Before Start has run, or once that
 * instance is destroyed, every call is dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarcaLogger : MonoBehaviour
{
    [Serializable]
    public struct LogStruct
    {
        public bool Enabled;
        public LogType Type;

        public override string ToString()
        {
            return Type.ToString();
        }
    }

    public enum LogType
    {
        Generic = 0,
        Online,
        Ai,
        Tutorial
    }

    [SerializeField]
    private List<LogStruct> m_EnabledLogType;

    private static CarcaLogger m_Instance;

    public static void Log(string aMessage)
    {
        Log(aMessage, LogType.Generic);
    }

    public static void Log(string aMessage, LogType aType)
    {
        if (CanLog(aType))
        {
            Debug.Log(aMessage);
        }
    }

    public static void LogError(string aMessage)
    {
        LogError(aMessage, LogType.Generic);
    }

    public static void LogError(string aMessage, LogType aType)
    {
        if (CanLog(aType))
        {
            Debug.LogError(aMessage);
        }
    }

    public static void LogException(string aMessage)
    {
        LogException(aMessage, LogType.Generic);
    }

    public static void LogException(string aMessage, LogType aType)
    {
        // Exceptions go out as plain errors under the same category filter.
        LogError(aMessage, aType);
    }

    public static void LogWarning(string aMessage)
    {
        LogWarning(aMessage, LogType.Generic);
    }

    public static void LogWarning(string aMessage, LogType aType)
    {
        if (CanLog(aType))
        {
            Debug.LogWarning(aMessage);
        }
    }

    public void Start()
    {
        m_Instance = this;
    }

    static bool CanLog(LogType aType)
    {
        // Unity's null check also treats a destroyed instance as missing.
        if (m_Instance == null)
        {
            return false;
        }

        for (int i = 0; i < m_Instance.m_EnabledLogType.Count; ++i)
        {
            if (m_Instance.m_EnabledLogType[i].Type == aType)
            {
                return m_Instance.m_EnabledLogType[i].Enabled;
            }
        }

        return false;
    }
}
