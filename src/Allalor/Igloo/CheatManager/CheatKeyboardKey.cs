#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using UnityEngine.UI;
using Allalor.Igloo.CheatManager.MonoExtention;


namespace Allalor.Igloo.CheatManager
{
  public class CheatKeyboardKey : UnityBehaviour
  {
    #region Members
    public enum ECheatKeyType
    {
      CheatKeyTypeClassic,
      CheatKeyTypePoint,
      CheatKeyTypeEnter,
      CheatKeyTypeSpace,
      CheatKeyTypeBackspace,
      CheatKeyTypeMoveLeft,
      CheatKeyTypeMoveRight,
      CheatKeyTypeMinus,
      CheatKeyTypeShift,
    }

    public ECheatKeyType m_Type;
    char           m_Char;
    Text           m_Text;
    Image          m_Background;
    CheatKeyboard  m_Keyboard;
    #endregion Members


    private void Awake()
    {
      if (name.Length > 1)
      {
        IsConfirm = true;
        m_Char = '\0';
      }
      else
      {
        m_Char = name.ToUpper()[0];
      }

      m_Text = GetComponentInChildren<Text>();
      m_Background = GetComponentInChildren<Image>();

      m_Keyboard = GetComponentInParent<CheatKeyboard>();
    }

    public void UpdateText()
    {
      if (m_Char >= '0' && m_Char <= '9')
      {
        m_Text.text = m_Char.ToString();
      }
      else if (m_Text != null)
      {
        m_Text.text = (m_Keyboard.IsUpper || !IsLetter) ? m_Char.ToString() : ((char)(m_Char + 32)).ToString();
      }
    }

    #region Properties
    public Color Color
    {
      get { return m_Background.color; }
      set { m_Background.color = value; }
    }

    public char Key
    {
      get
      {
        if (IsLetter)
        {
          return m_Keyboard.IsUpper ? m_Char : (char)(m_Char + 32);
        }

        return m_Char;
      }
    }

    public bool IsConfirm
    {
      get;
      private set;
    }

    public bool IsNumber
    {
      get
      {
        return m_Char >= '0' && m_Char <= '9';
      }
    }

    public bool IsLetter
    {
      get
      {
        return (m_Char >= 'A' && m_Char <= 'Z') || (m_Char >= 'a' && m_Char <= 'z') ;
      }
    }
    #endregion Properties
  }
}
#endif
