using System;
using System.Collections.Generic;
using System.Globalization;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Allalor.Igloo.CheatManager
{
    /// <summary>
    /// One line of the cheat console: a cheat (title and OK button), a shortcut cheat (title and
    /// key), a property cheat (title, value and OK button) or one argument of a cheat (name and
    /// value). Values are edited in the line's field or toggle, or with the console's virtual
    /// keyboards when the line is submitted from a controller.
    /// </summary>
    public class CheatLineDisplayUGui
    {
        const float LABEL_SIZE = 20;

        public GameObject m_Parent;
        public Image m_BackGround;
        public Button m_OkButton;
        public List<CheatLineDisplayUGui> m_LinkedCheatLineDisplay = new List<CheatLineDisplayUGui>();

        readonly float m_ZoomFactor;
        readonly Sprite m_Sprite;
        readonly Material m_Material;
        readonly List<GameObject> m_Content = new List<GameObject>();
        InputField m_InputField;
        Toggle m_Toggle;
        Type m_ValueType;
        int m_ValueIndex;
        bool m_IsSelected;
        CheatKeyboard m_Keyboard;

        public CheatLineDisplayUGui(RectTransform aParent, float aZoomFactor, Sprite aSprite, Material aMaterial)
        {
            m_ZoomFactor = aZoomFactor;
            m_Sprite = aSprite;
            m_Material = aMaterial;
            m_BackGround = UGuiFactory.CreateImage2D("CheatLine", aParent, aSprite, aMaterial);
            m_BackGround.color = new Color(0.3f, 0.3f, 0.3f, 1);
            m_Parent = m_BackGround.gameObject;
        }

        public void CreateShortcutCheatLineDisplay(CheatManager.MethodCheat aMethodCheat)
        {
            CheatKeyCodeAttribute keyCheat = (CheatKeyCodeAttribute)aMethodCheat.m_Cheat;
            AddLabel(aMethodCheat.m_Cheat.Title + " [" + keyCheat.Key + "]", 0, 1);
            m_Parent.SetActive(true);
        }

        public void CreateButtonCheatLineDisplay(CheatManager.MethodCheat aMethodCheat)
        {
            AddLabel(aMethodCheat.m_Cheat.Title, 0, 0.8f);
            AddOkButton();
            m_Parent.SetActive(true);
        }

        public void CreatePropertyDisplay(CheatManager.MethodCheat aMethodCheat, Type aType)
        {
            AddLabel(aMethodCheat.m_Cheat.Title, 0, 0.5f);
            AddValue(aType, 0, aMethodCheat.m_ParameterValue[0], 0.5f, 0.8f);
            AddOkButton();
            m_Parent.SetActive(true);
        }

        public void CreateArgumentsDisplay(CheatManager.MethodCheat aMethodCheat, Type aType, string aName, int aIndex)
        {
            AddLabel("    " + aName, 0, 0.5f);
            AddValue(aType, aIndex, aMethodCheat.m_ParameterValue[aIndex], 0.5f, 1);
            m_Parent.SetActive(true);
        }

        /// <summary>
        /// The value of the line's field in the parameter's type; the last value when the text
        /// does not convert.
        /// </summary>
        public object FetchArgument(CheatManager.MethodCheat aMethodCheat)
        {
            object previous = aMethodCheat.m_ParameterValue[m_ValueIndex];
            if (m_Toggle != null)
            {
                return m_Toggle.isOn;
            }
            if (m_InputField == null)
            {
                return previous;
            }
            try
            {
                if (m_ValueType.IsEnum)
                {
                    return Enum.Parse(m_ValueType, m_InputField.text, true);
                }
                return Convert.ChangeType(m_InputField.text, m_ValueType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return previous;
            }
        }

        public void HideCheatLineDisplay()
        {
            foreach (GameObject content in m_Content)
            {
                UnityEngine.Object.Destroy(content);
            }
            m_Content.Clear();
            m_LinkedCheatLineDisplay.Clear();
            m_OkButton = null;
            m_InputField = null;
            m_Toggle = null;
            m_IsSelected = false;
            m_Parent.SetActive(false);
        }

        public void OnSubmit(BaseEventData aEventData)
        {
            if (m_IsSelected)
            {
                m_Keyboard.OnSubmit(aEventData);
            }
            else if (m_OkButton != null)
            {
                m_OkButton.onClick.Invoke();
            }
            else if (m_Toggle != null)
            {
                m_Toggle.isOn = !m_Toggle.isOn;
            }
            else if (m_InputField != null)
            {
                m_Keyboard = IsNumber(m_ValueType) ? CheatControllerInput.s_NumKeyboard : CheatControllerInput.s_WordKeyboard;
                if (m_Keyboard != null)
                {
                    m_IsSelected = true;
                    m_Keyboard.AllowFloatingPoint = m_ValueType == typeof(float) || m_ValueType == typeof(double);
                    m_Keyboard.RequestInput(OnKeyboardInput, null, m_InputField.text);
                }
            }
        }

        public void OnCancel(BaseEventData aEventData)
        {
            if (m_IsSelected)
            {
                m_Keyboard.Cancel();
            }
        }

        /// <summary>
        /// Moves inside the line (the keyboard, or a toggle sideways); false when the move is not
        /// the line's.
        /// </summary>
        public bool OnMove(AxisEventData aEventData)
        {
            if (m_IsSelected)
            {
                m_Keyboard.OnMove(aEventData);
                return true;
            }
            if (m_Toggle != null && (aEventData.moveDir == MoveDirection.Left || aEventData.moveDir == MoveDirection.Right))
            {
                m_Toggle.isOn = !m_Toggle.isOn;
                return true;
            }
            return false;
        }

        public bool GetIsSelected()
        {
            return m_IsSelected;
        }

        public RectTransform GetComponentToHighlight()
        {
            return m_BackGround.rectTransform;
        }

        void OnKeyboardInput(string aInput)
        {
            m_IsSelected = false;
            if (aInput != null && m_InputField != null)
            {
                m_InputField.text = aInput;
            }
        }

        static bool IsNumber(Type aType)
        {
            return aType == typeof(int) || aType == typeof(float) || aType == typeof(double) || aType == typeof(long) || aType == typeof(short) || aType == typeof(byte);
        }

        int FontSize
        {
            get { return Mathf.Max(1, (int)(LABEL_SIZE * m_ZoomFactor)); }
        }

        void Place(GameObject aObject, float aMinX, float aMaxX)
        {
            m_Content.Add(aObject);
            RectTransform rect = aObject.GetComponent<RectTransform>();
            rect.SetParent(m_BackGround.rectTransform);
            UGuiFactory.SnapToAnchorBounds(rect, new Vector2(aMinX, 0), new Vector2(aMaxX, 1));
        }

        void AddLabel(string aText, float aMinX, float aMaxX)
        {
            Text label = UGuiFactory.CreateLabel("Title", aText, FontSize, m_BackGround.rectTransform);
            label.alignment = TextAnchor.MiddleLeft;
            Place(label.gameObject, aMinX, aMaxX);
        }

        void AddOkButton()
        {
            m_OkButton = UGuiFactory.CreateButtonWithLabel("OkButton", "OK", FontSize, m_BackGround.rectTransform, m_Sprite, m_Material);
            Place(m_OkButton.gameObject, 0.8f, 1);
        }

        void AddValue(Type aType, int aIndex, object aValue, float aMinX, float aMaxX)
        {
            m_ValueType = aType;
            m_ValueIndex = aIndex;
            if (aType == typeof(bool))
            {
                m_Toggle = UGuiFactory.CreateToggle("Value", m_Sprite, m_Material, m_BackGround.rectTransform);
                m_Toggle.isOn = aValue is bool && (bool)aValue;
                Place(m_Toggle.gameObject, aMinX, aMinX + (aMaxX - aMinX) * 0.3f);
            }
            else
            {
                m_InputField = UGuiFactory.CreateInputField("Value", FontSize, m_Sprite, m_Material, m_BackGround.rectTransform);
                m_InputField.text = aValue != null ? Convert.ToString(aValue, CultureInfo.InvariantCulture) : string.Empty;
                Place(m_InputField.gameObject, aMinX, aMaxX);
            }
        }
    }
}
#endif
