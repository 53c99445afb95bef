#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using UnityEngine.EventSystems;


namespace Allalor.Igloo.CheatManager
{
  [RequireComponent(typeof(DisplayUGui))]
  public class CheatControllerInput : MonoBehaviour, ISubmitHandler, ICancelHandler, IMoveHandler
  {
    public static CheatKeyboard s_WordKeyboard;
    public static CheatKeyboard s_NumKeyboard;

    public CheatKeyboard      m_CustomWordKeyboard;
    public CheatKeyboard      m_CustomNumKeyboard;
    protected DisplayUGui     m_DisplayUGui;
    protected GameObject      m_LastFocusGo;

    protected int                     m_SelectedLine;
    protected DisplayUGui.ESelectionState m_HoveringState;
    protected bool                    m_IsStateSelected;


    protected virtual void Start()
    {
      m_DisplayUGui = GetComponent<DisplayUGui>();
      if (!m_DisplayUGui)
      {
        enabled = false;
        return;
      }

      OnFocusChanged(true);

      SetupVirtualKeyboard();
    }

    protected virtual void OnDestroy()
    {
      OnFocusChanged(false);
    }

    protected void SetupVirtualKeyboard()
    {
      if (m_CustomWordKeyboard)
      {
        s_WordKeyboard = m_CustomWordKeyboard;
        m_DisplayUGui.AttachKeyboardToConsole(s_WordKeyboard.GetComponent<RectTransform>());
      }
      else
      {
        Debug.LogWarning("CheatControllerInput : Missing WordKeyboard!", gameObject);
      }

      if (m_CustomNumKeyboard)
      {
        s_NumKeyboard = m_CustomNumKeyboard;
        m_DisplayUGui.AttachKeyboardToConsole(s_NumKeyboard.GetComponent<RectTransform>());
      }
      else
      {
        Debug.LogWarning("CheatControllerInput : Missing NumKeyboard!", gameObject);
      }
    }

    protected virtual void OnFocusChanged(bool aFocusGained)
    {
      if (aFocusGained)
      {
        m_LastFocusGo = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(gameObject);
      }
      else
      {
        EventSystem.current.SetSelectedGameObject(m_LastFocusGo);
      }
    }


    #region UGUI Event Handler

    /// SubmitHandler
    public void OnSubmit(BaseEventData aEventData)
    {
      ProcessOnSubmit(aEventData);
    }

    /// CancelHandler
    public void OnCancel(BaseEventData aEventData)
    {
      ProcessOnCancel(aEventData);
    }

    // Moveable Cheat Handler
    public void OnMove(AxisEventData aEventData)
    {
      DetermineMoveOrientation(aEventData);
      ProcessOnMove(aEventData);
    }

    protected void DetermineMoveOrientation(AxisEventData aEventData)
    {
      if (Mathf.Abs(aEventData.moveVector.x) > Mathf.Abs(aEventData.moveVector.y))
      {
        aEventData.moveDir = aEventData.moveVector.x > 0 ? MoveDirection.Right : MoveDirection.Left;
      }
      else if (Mathf.Abs(aEventData.moveVector.x) < Mathf.Abs(aEventData.moveVector.y))
      {
        aEventData.moveDir = aEventData.moveVector.y > 0 ? MoveDirection.Up : MoveDirection.Down;
      }
      else
      {
        aEventData.moveDir = MoveDirection.None;
      }
    }

    #endregion UGUI Event Handler


    public void ProcessOnSubmit(BaseEventData aEventData)
    {
      switch (m_HoveringState)
      {
        case DisplayUGui.ESelectionState.EselectionPrevious:
          m_DisplayUGui.OnSectionChangePressed(-1);
          m_DisplayUGui.ToggleSelectionColor(true);
          m_SelectedLine = 0;

          m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
          break;

        case DisplayUGui.ESelectionState.EselectionNext:
          m_DisplayUGui.OnSectionChangePressed(1);
          m_DisplayUGui.ToggleSelectionColor(true);
          m_SelectedLine = 0;

          m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
          break;

        case DisplayUGui.ESelectionState.EselectionRefresh:
          m_DisplayUGui.UpdateSectionPage();
          m_DisplayUGui.ToggleSelectionColor(true);

          m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
          break;

        case DisplayUGui.ESelectionState.EselectionClose:
          CheatManager.Instance.HideCheats();
          break;

        case DisplayUGui.ESelectionState.EselectionCheat:
          m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnSubmit(aEventData);
          m_DisplayUGui.ToggleSelectionColor(true);
          if (!m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
          {
            m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
          }
          break;

        case DisplayUGui.ESelectionState.EselectionWindow:
        case DisplayUGui.ESelectionState.EselectionResize:
          m_IsStateSelected = !m_IsStateSelected;
          m_DisplayUGui.ToggleSelectionColor(m_IsStateSelected);
          break;
      }
    }

    public void ProcessOnCancel(BaseEventData aEventData)
    {
      switch (m_HoveringState)
      {
        case DisplayUGui.ESelectionState.EselectionPrevious:
        case DisplayUGui.ESelectionState.EselectionNext:
        case DisplayUGui.ESelectionState.EselectionClose:
          CheatManager.Instance.HideCheats();
          break;

        case DisplayUGui.ESelectionState.EselectionWindow:
        case DisplayUGui.ESelectionState.EselectionResize:
          if (!m_IsStateSelected)
          {
            CheatManager.Instance.HideCheats();
          }
          break;

        case DisplayUGui.ESelectionState.EselectionCheat:
          if (m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
          {
            m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnCancel(aEventData);
          }
          else
          {
            m_HoveringState = DisplayUGui.ESelectionState.EselectionPrevious;
          }
          break;

        default:
          break;
      }

      m_IsStateSelected = false;
      m_DisplayUGui.ToggleSelectionColor(false);
      m_DisplayUGui.RepositionSelectionImage(m_HoveringState, m_SelectedLine);
    }

    public void ProcessOnMove(AxisEventData aEventData)
    {
      switch (m_HoveringState)
      {
        case DisplayUGui.ESelectionState.EselectionPrevious:
        case DisplayUGui.ESelectionState.EselectionNext:
        case DisplayUGui.ESelectionState.EselectionRefresh:
        case DisplayUGui.ESelectionState.EselectionClose:
          OnMoveTopConsole(aEventData);
          break;

        case DisplayUGui.ESelectionState.EselectionWindow:
          OnMoveWindow(aEventData);
          break;

        case DisplayUGui.ESelectionState.EselectionResize:
          OnMoveResize(aEventData);
          break;

        case DisplayUGui.ESelectionState.EselectionCheat:
          OnMoveLineCheat(aEventData);
          break;

        default:
          break;
      }

      m_DisplayUGui.RepositionSelectionImage(m_HoveringState, m_SelectedLine);
    }

    protected void OnMoveTopConsole(AxisEventData aEventData)
    {
      int lTarget = (int) m_HoveringState;

      switch (aEventData.moveDir)
      {
        case MoveDirection.Right:
          ++lTarget;
          break;

        case MoveDirection.Left:
          --lTarget;
          break;

        case MoveDirection.Down:
          m_HoveringState = DisplayUGui.ESelectionState.EselectionCheat;
          return;

        case MoveDirection.Up:
          return;
      }

      if (lTarget >= 0 && lTarget < 5)
      {
        m_HoveringState = (DisplayUGui.ESelectionState)lTarget;
      }
    }

    protected void OnMoveResize(AxisEventData aEventData)
    {
      if (!m_IsStateSelected)
      {
        switch (aEventData.moveDir)
        {
          case MoveDirection.Left:
            m_HoveringState = DisplayUGui.ESelectionState.EselectionCheat;
            break;

          case MoveDirection.Up:
            m_HoveringState = DisplayUGui.ESelectionState.EselectionClose;
            break;
        }

        return;
      }

      Vector2 lMove = aEventData.moveVector.normalized;
      lMove.x *= -Screen.width * 0.05f;
      lMove.y *= -Screen.height * 0.05f;

      m_DisplayUGui.OnResizeWindow(lMove);
    }

    protected void OnMoveWindow(AxisEventData aEventData)
    {
      if (!m_IsStateSelected)
      {
        OnMoveTopConsole(aEventData);
        return;
      }

      Vector2 lMove = aEventData.moveVector.normalized;
      lMove.x *= -Screen.width * 0.05f;
      lMove.y *= -Screen.height * 0.05f;

      m_DisplayUGui.OnRepositionWindow(lMove);
    }

    protected void OnMoveLineCheat(AxisEventData aEventData)
    {
      if (m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
      {
        m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData);
        return;
      }
      else
      {
        switch (aEventData.moveDir)
        {
          case MoveDirection.Up:
            --m_SelectedLine;
            break;

          case MoveDirection.Down:
            ++m_SelectedLine;
            break;

          case MoveDirection.Left:
            m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData);
            return;

          case MoveDirection.Right:
            if (!m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData))
            {
              m_HoveringState = DisplayUGui.ESelectionState.EselectionResize;
            }
            return;
        }
      }

      if (m_SelectedLine < 0)
      {
        m_HoveringState = DisplayUGui.ESelectionState.EselectionPrevious;
        m_SelectedLine = 0;
      }
      else if (m_SelectedLine >= m_DisplayUGui.GetCheatLineDisplayCount())
      {
        m_SelectedLine = m_DisplayUGui.GetCheatLineDisplayCount() - 1;
      }
      else
      {
        m_DisplayUGui.RepositionScrollRect(m_SelectedLine);
      }
    }
  }
}
#endif
