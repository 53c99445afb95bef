/*
 * Captures every Unity log message into an in-memory list of rich-text strings and provides IMGUI
 * helpers to display them. Subscription to Application.logMessageReceived follows OnEnable and
 * OnDisable, so only messages logged while enabled are kept. ConsoleWindow is a window callback:
 * it draws the scrollable list and, optionally, Clear and Hide buttons, then makes the window
 * draggable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
  public KeyCode m_ToggleKey;
  public bool m_HaltOnError;
  public bool m_ShowButtons;
  public bool m_ShowStack;
  public bool m_DontDestroyOnLoad;

  public float m_WindowWidth;
  public float m_WindowHeight;
  public Vector2 m_WindowPosition;

  private bool mHideWindow;
  private List<string> mLogEntries;
  private Vector2 mScrollPos;

  public void Awake()
  {
    if (m_DontDestroyOnLoad)
    {
      DontDestroyOnLoad(gameObject);
    }

    mHideWindow = true;
    mLogEntries = new List<string>();

    // Non-positive sizes default to the screen size minus 40 pixels, e.g. 1920x1080 gives
    // 1880x1040. They are computed once, in Awake.
    if (m_WindowWidth <= 0)
    {
      m_WindowWidth = Screen.width - 40;
    }

    if (m_WindowHeight <= 0)
    {
      m_WindowHeight = Screen.height - 40;
    }
  }

  private void ConsoleWindow(int windowID)
  {
    ShowMessages();

    if (m_ShowButtons)
    {
      ShowButtons();
    }

    GUI.DragWindow();
  }

  private void OnDisable()
  {
    Application.logMessageReceived -= OnLogMessageReceived;
  }

  private void OnEnable()
  {
    Application.logMessageReceived += OnLogMessageReceived;
  }

  private void OnLogMessageReceived(string aMessage, string aStackTrace, LogType aLogType)
  {
    // The white marker and bare newline cover Log and Assert types. Errors and exceptions get a
    // red marker and warnings a yellow one; the stack trace is appended only when m_ShowStack is
    // set.
    string messageToShow = "<color=white><b>[!]</b></color> ";
    string stackToShow = "\n";

    if (aLogType == LogType.Error || aLogType == LogType.Exception)
    {
      messageToShow = "<color=red><b>[!]</b></color> ";
      stackToShow += m_ShowStack ? aStackTrace : string.Empty;

    }
    else if (aLogType == LogType.Warning)
    {
      messageToShow = "<color=yellow><b>[?]</b></color> ";
      stackToShow += m_ShowStack ? aStackTrace : string.Empty;
    }

    // Entries accumulate until the Clear button empties the list.
    mLogEntries.Add(messageToShow + aMessage + stackToShow);
  }

  private void ShowButtons()
  {
    GUILayout.BeginHorizontal();

    if (GUILayout.Button("Clear"))
    {
      mLogEntries.Clear();
    }

    if (GUILayout.Button("Hide"))
    {
      mHideWindow = true;
    }

    GUILayout.EndHorizontal();
  }

  private void ShowMessages()
  {
    // The scroll position is stored in mScrollPos so it carries over between GUI passes.
    mScrollPos = GUILayout.BeginScrollView(mScrollPos);

    foreach (string messages in mLogEntries)
    {
      GUILayout.Label(messages);
    }

    GUILayout.EndScrollView();
  }
}
