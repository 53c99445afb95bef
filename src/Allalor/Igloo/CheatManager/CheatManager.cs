using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Allalor.Igloo.CheatManager
{
    /// <summary>
    /// Finds the [Cheat] static methods and properties of the game, keeps them as MethodCheat lists
    /// (their parameters preset to the attribute's defaults) and the validations of their
    /// categories, shows them in a cheat display, and runs the key shortcuts of [CheatKeyCode].
    /// </summary>
    public class CheatManager : MonoSingleton<CheatManager>
    {
        /// <summary>
        /// One cheat: its attribute, the method to call (a property's setter), the getter of a
        /// property cheat, and the parameter values the next call uses.
        /// </summary>
        public class MethodCheat
        {
            public CheatAttribute m_Cheat;
            public MethodInfo m_Set;
            public MethodInfo m_Get;
            public object[] m_ParameterValue;

            public bool IsPropertyCheat { get { return m_Get != null; } }
        }

        /// <summary>
        /// The validation of a category: a static bool method that tells whether it shows.
        /// </summary>
        public class CategoryCheat
        {
            public CheatAttribute m_Category;
            public MethodInfo m_Validation;
        }

        public KeyCode m_ToggleKey = KeyCode.F1;

        private readonly List<MethodCheat> m_Methods = new List<MethodCheat>();
        private readonly List<CategoryCheat> m_Categories = new List<CategoryCheat>();
        private IDisplayCheat m_Display;

        public bool IsScreenShowed { get { return m_Display != null; } }

        protected override void Init()
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in typeof(CheatManager).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    foreach (CheatAttribute cheat in method.GetCustomAttributes(typeof(CheatAttribute), false))
                    {
                        if (cheat.IsValidation)
                        {
                            m_Categories.Add(new CategoryCheat { m_Category = cheat, m_Validation = method });
                        }
                        else
                        {
                            m_Methods.Add(CreateMethodCheat(cheat, method, null));
                        }
                    }
                }
                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    foreach (CheatAttribute cheat in property.GetCustomAttributes(typeof(CheatAttribute), false))
                    {
                        if (property.GetSetMethod(true) != null)
                        {
                            m_Methods.Add(CreateMethodCheat(cheat, property.GetSetMethod(true), property.GetGetMethod(true)));
                        }
                    }
                }
            }
        }

        private static MethodCheat CreateMethodCheat(CheatAttribute aCheat, MethodInfo aSet, MethodInfo aGet)
        {
            ParameterInfo[] parameters = aSet.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object value = aCheat.DefaultParameters != null && i < aCheat.DefaultParameters.Length ? aCheat.DefaultParameters[i] : null;
                if (aGet != null)
                {
                    value = aGet.Invoke(null, null);
                }
                values[i] = value != null && type.IsInstanceOfType(value) ? value : (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            return new MethodCheat { m_Cheat = aCheat, m_Set = aSet, m_Get = aGet, m_ParameterValue = values };
        }

        protected virtual void Update()
        {
            if (Input.GetKeyDown(m_ToggleKey))
            {
                if (IsScreenShowed)
                {
                    HideCheats();
                }
                else
                {
                    ShowCheats();
                }
            }
            for (int i = 0; i < m_Methods.Count; i++)
            {
                CheatKeyCodeAttribute keyCheat = m_Methods[i].m_Cheat as CheatKeyCodeAttribute;
                if (keyCheat != null && keyCheat.Key != KeyCode.None && Input.GetKeyDown(keyCheat.Key))
                {
                    m_Methods[i].m_Set.Invoke(null, m_Methods[i].m_ParameterValue);
                }
            }
        }

        public void ShowCheats()
        {
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
            if (IsScreenShowed || !ApplicationManager.Instance.Configuration.IsUsingCheatConsole)
            {
                return;
            }
            DisplayUGui display = gameObject.AddComponent<DisplayUGui>();
            m_Display = display;
            m_Display.SetCategories(m_Categories);
            m_Display.SetContent(m_Methods);
            m_Display.ShowContent();
#endif
        }

        public void HideCheats()
        {
            if (!IsScreenShowed)
            {
                return;
            }
            m_Display.HideContent();
            Destroy((Component)m_Display);
            m_Display = null;
        }
    }
}
