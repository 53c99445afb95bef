#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Text;
using UnityEngine.EventSystems;
using Allalor.Igloo.CheatManager.Unity;


namespace Allalor.Igloo.CheatManager
{
  public abstract class CheatKeyboard : MonoExtention.UnityBehaviour
    , ISubmitHandler
    , ICancelHandler
    , IMoveHandler
  {
    #region Members

    protected const float      AXIS_MOVE_TRESHOLD = 0.3f;
    protected StringBuilder    m_Result           = new StringBuilder(string.Empty);
    protected int              m_CarretPosition;
    protected Color            m_KeyActiveColor   = Color.red;
    protected Color            m_KeyInactiveColor = Color.gray;
    protected List<MoveDirection> m_MoveDirectionList = new List<MoveDirection>(2);
    protected GameObject       m_LastFocusGo;

    private Action<string>     m_Callback;
    private Predicate<string>  m_Validator;
    private Text               m_Display;

    #endregion Members


    protected abstract void Init();

    public abstract void OnMove(AxisEventData aAxisData);
    public abstract void OnSubmit(BaseEventData aEventData);
    public abstract void OnCancel(BaseEventData aEventData);


    protected virtual void Awake()
    {
      m_Display = transform.FindChildByNameExt("Display").GetComponentInChildren<Text>();
    }


    #region Public Method

    public virtual void RequestInput(Action<string> aCallback, Predicate<string> aValidator = null, string aDefaultValue = null)
    {
      m_Callback = aCallback;
      m_Validator = aValidator;

      gameObject.SetActive(true);

      m_Result.Remove(0, m_Result.Length);
      if (aDefaultValue != null) m_Result.Append(aDefaultValue);

      Init();

      UpdateDisplay();

      m_CarretPosition = m_Result.Length;

      OnFocusChanged(true);

      UpdateDisplay();
    }

    public virtual void Confirm()
    {
      if (m_Result.Length == 0)
      {
        return;
      }

      if (m_Validator == null || m_Validator(m_Result.ToString()))
      {
        base.gameObject.SetActive(false);

        OnFocusChanged(false);

        m_Callback(m_Result.ToString());
      }
      else
      {
        Debug.LogWarning("Invalid input");
      }
    }

    public virtual void Cancel()
    {
      base.gameObject.SetActive(false);

      OnFocusChanged(false);

      m_Callback(null);
    }

    #endregion Public Method


    #region UI method.
    protected virtual void UpdateDisplay()
    {
      m_Display.text = m_Result.ToString();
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

    protected void DetermineMoveOrientation(AxisEventData aEventData)
    {
      m_MoveDirectionList.Clear();

      if (Mathf.Abs(aEventData.moveVector.x) > AXIS_MOVE_TRESHOLD)
      {
        m_MoveDirectionList.Add(aEventData.moveVector.x > 0 ? MoveDirection.Right : MoveDirection.Left);
      }
      if (Mathf.Abs(aEventData.moveVector.y) > AXIS_MOVE_TRESHOLD)
      {
        m_MoveDirectionList.Add(aEventData.moveVector.y > 0 ? MoveDirection.Up : MoveDirection.Down);
      }
    }

    protected Vector2 CheckForXKeyboardBounds(Vector2 aCurrent, CheatKeyboardKey[][] aKeyboard)
    {
      Vector2 lResult = aCurrent;

      if (lResult.x < 0)
      {
        lResult.x = aKeyboard.Length - 1;
        lResult.y = Mathf.Min(lResult.y, aKeyboard[((int)lResult.x)].Length - 1);
      }
      else if (lResult.x >= aKeyboard.Length)
      {
        lResult.x = 0;
        lResult.y = Mathf.Min(lResult.y, aKeyboard[((int)lResult.x)].Length - 1);
      }

      return lResult;
    }

    protected Vector2 CheckForYKeyboardBounds(Vector2 aCurrent, CheatKeyboardKey[][] aKeyboard)
    {
      Vector2 lResult = aCurrent;

      if (lResult.y >= aKeyboard[((int)lResult.x)].Length)
      {
        lResult.y = 0;
      }
      else if (lResult.y < 0)
      {
        lResult.y = aKeyboard[((int)lResult.x)].Length - 1;
      }

      return lResult;
    }

    public virtual void MoveCarret(int aDirection)
    {
      m_CarretPosition += aDirection;
      m_CarretPosition = Mathf.Clamp(m_CarretPosition, 0, m_Result.Length);
    }
    #endregion UI method.

    #region Properties
    public bool AllowFloatingPoint
    {
      get;
      set;
    }

    public bool IsUpper
    {
      get;
      protected set;
    }
    #endregion Properties
  }
}
#endif
