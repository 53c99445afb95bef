/*
 * Runs typed commands of the form Class.Method(args) by reflection against the first loaded object
 * of that type, with autocomplete and command history. Each edit goes through OnValueChanged,
 * which works out whether the text is at the class, method or parameter stage and rebuilds the
 * suggestion list for that stage. Execute splits the text, converts the string arguments to the
 * method's parameter types and writes the result or error to the output text. Suggestions are
 * child objects under m_SuggestionParent, and the input turns red when there are none. Executed
 * lines are kept in a list that PreviousCommand and NextCommand walk, setting the unfinished line
 * aside while browsing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

public class ConsolePanel : MonoBehaviour
{
    public InputField   m_Input;
    public GameObject   m_ScrollList;
    public GameObject   m_ScrollListFrame;
    public Text         m_Output;
    public Text         m_AutoCompleteStep;
    public Transform    m_SuggestionParent;
    public GameObject   m_Suggestion;

    /// <summary>
    /// Position in m_LastCommand; a value equal to Count means the unfinished line rather than a
    /// stored command.
    /// </summary>
    private int             m_LastCommandIndex;
    List<string>            m_LastCommand = new List<string>();

    /// <summary>
    /// Set after an execute or on returning to the end of history; it lets PreviousCommand store
    /// the typed line only once per trip back.
    /// </summary>
    private bool            m_CanSaveCurCommand;
    /// <summary>
    /// Line being typed before browsing started, restored by NextCommand on reaching the end of the
    /// list.
    /// </summary>
    private string          m_CurCommand = string.Empty;

    /// <summary>
    /// When set, OnValueChanged skips one change and clears the flag.
    /// </summary>
    private bool            m_IgnoreNextValueChange;

    /// <summary>
    /// Cache of MonoBehaviour types seen in the scene by the Class step; entries are only added,
    /// and FindAvailableType searches it.
    /// </summary>
    private List<Type>      m_AvailableType = new List<Type>();

    private void Awake()
    {
        // m_CurAutoCompleteStep starts at Class, the enum's first value, so this fills
        // m_AvailableType and lists every cached type for the empty input.
        UpdateSuggestionList();
    }

    private void Update()
    {
        // The step is rederived from the text every frame, so a step forced by
        // NextAutoCompleteStep lasts only until the next Update.
        UpdateAutoCompleteStep();

        m_AutoCompleteStep.text = m_CurAutoCompleteStep.ToString();
    }

    public void OnValueChanged()
    {
        if (m_IgnoreNextValueChange)
        {
            m_IgnoreNextValueChange = false;
            return; 
        }
       
        // Typing hides the previous result and brings the suggestion list back.
        ActivateOutput(false);

        UpdateAutoCompleteStep();
        UpdateSuggestionList();
    }

    public void Execute()
    {
        // Splits on '.' and '(' into at most three pieces, so everything after the method name
        // stays together. Example: "Foo.Move(Vector3(1,2,3),5)" gives "Foo", "Move" and
        // "Vector3(1,2,3),5)".
        string[] splitedText = m_Input.text.Split(new char[] { '.', '(' }, 3, StringSplitOptions.RemoveEmptyEntries);

        switch (splitedText.Length)
        {
            // Empty input still goes through CheckCommand, so it is recorded in history and any
            // exception it causes is shown as output.
            case 0:
                CheckCommand(null, null, null);
                break;

            case 1:
                CheckCommand(splitedText[0], null, null);
                break;

            // No '(' was typed, so no argument array is passed and the method is called with none.
            case 2:
                CheckCommand(splitedText[0], splitedText[1], null);
                break;

            case 3:
               
                CheckCommand(splitedText[0], splitedText[1], SplitParameters(splitedText[2]));

                break;
        }

        // The output replaces the suggestion list until the text is edited again.
        ActivateOutput(true);
    }

    /// <summary>
    /// Splits an argument string on commas and closing parentheses that are not nested, dropping
    /// empty pieces; the end of the text acts as a final comma. Example: "Vector3(1,2,3),5)" yields
    /// "Vector3(1,2,3)" and "5", because the commas inside the inner parentheses are at depth 1.
    /// </summary>
    private static string[] SplitParameters(string aText)
    {
        List<string> parameters = new List<string>();
        int depth = 0;
        int start = 0;

        for (int i = 0; i <= aText.Length; ++i)
        {
            char c = i < aText.Length ? aText[i] : ',';

            if (c == '(')
                depth++;
            else if (c == ')' && depth > 0)
                depth--;
            else if ((c == ',' || c == ')') && depth == 0)
            {
                // Skips empty pieces, such as the one after the trailing ')'.
                if (i > start)
                    parameters.Add(aText.Substring(start, i - start));
                start = i + 1;
            }
        }

        return parameters.ToArray();
    }

    /// <summary>
    /// True shows the result text and hides the suggestion list; false does the reverse.
    /// </summary>
    private void ActivateOutput(bool aActivate)
    {
        m_ScrollListFrame.SetActive(!aActivate);
        m_ScrollList.SetActive(!aActivate);

        m_Output.gameObject.SetActive(aActivate);
    }

    /// <summary>
    /// Records the line in history and resolves the class by name. It then finds the method by
    /// case-insensitive name among public and non-public instance methods and calls it on the
    /// object FindObjectOfType returns. Any exception, including a parse or invocation failure, is
    /// caught and its text shown as output.
    /// </summary>
    private void CheckCommand(string aClass, string aMethod, string[] aParameters)
    {
        try
        {
            // History is updated before any check, so failed commands are kept too; the index
            // moves past the end so that PreviousCommand starts from this command.
            m_LastCommand.Add(m_Input.text);
            m_LastCommandIndex = m_LastCommand.Count;
            m_CanSaveCurCommand = true;

            Type type = Type.GetType(aClass);

            if (type == null)
            {
                m_Output.text = "Class " + aClass + " does not exist";
                return;
            }

            UnityEngine.Object instance = FindObjectOfType(type);
            MethodInfo method = type.GetMethod(aMethod, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

            if (method == null)
            {
                m_Output.text = "Method " + aMethod + " of class " + aClass + " does not exist";
                return;
            }

            ParameterInfo[] method_params = method.GetParameters();
            List<object> callParams = new List<object>();

            // Arguments are matched to parameters by position; extra typed arguments are ignored,
            // and missing ones take the parameter's default value.
            if (aParameters != null)
            {
                for (int i = 0; i < method_params.Length; ++i)
                {
                    if (i < aParameters.Length)
                    {
                        // Any argument containing "Vector3" is read as three floats:
                        // "Vector3(1,2,3)" splits at '(' to "1,2,3)", then on ',' and ')' to 1, 2
                        // and 3.
                        if (aParameters[i].Contains("Vector3"))
                        {
                            string[] splitedVector3 = aParameters[i].Split(new char[] { '(' }, StringSplitOptions.RemoveEmptyEntries);

                            splitedVector3 = splitedVector3[1].Split(new char[] { ',', ')' }, StringSplitOptions.RemoveEmptyEntries);
                            callParams.Add(new Vector3(float.Parse(splitedVector3[0]), float.Parse(splitedVector3[1]), float.Parse(splitedVector3[2])));
                        }
                        else
                        {
                            try
                            {
                                // Other arguments are converted from text to the parameter's type.
                                // If that throws, an Int32 conversion is tried instead, and if
                                // that also throws, the outer catch reports it.
                                callParams.Add(Convert.ChangeType(aParameters[i], method_params[i].ParameterType));
                            }
                            catch
                            {
                                callParams.Add(Convert.ChangeType(aParameters[i], TypeCode.Int32));
                                Debug.Log("Console panel error");
                            }
                        }
                    }
                    else
                    {
                        callParams.Add(method_params[i].DefaultValue);
                    }
                }
            }

            // With aParameters null the array is empty, which only matches a parameterless method.
            object callReturn = method.Invoke(instance, callParams.ToArray());

            // A void method returns null here, which gives the fixed success message.
            if (callReturn != null)
            {
                m_Output.text = callReturn.ToString();
            }
            else
            {
                m_Output.text = "Call succeeded with no return value";
            }
        }
        catch (System.Exception e)
        {
            m_Output.text = e.ToString();
            Debug.Log("Console panel error");
        }
    }

    #region AutoComplet
    /// <summary>
    /// Which part of Class.Method(args) the text has reached, in the order it is typed.
    /// </summary>
    enum AutoCompleteStep {
        Class,
        Method,
        Parameter
    }
    private AutoCompleteStep m_CurAutoCompleteStep;

    /// <summary>
    /// Rebuilds the suggestion children for the current step, then colors the input by whether any
    /// were added.
    /// </summary>
    private void UpdateSuggestionList()
    {
        ClearSuggestion();

        switch(m_CurAutoCompleteStep)
        {
        case AutoCompleteStep.Class:

            // Only types of loaded, active MonoBehaviours are found; they are merged into the
            // cache without duplicates.
            MonoBehaviour[] allScript = FindObjectsOfType<MonoBehaviour>();
            
            for (int i = 0; i < allScript.Length; ++i)
            {
                Type iType = allScript[i].GetType();

                if (m_AvailableType.Contains(iType))
                    continue;

                m_AvailableType.Add(iType);
            }

            for (int i = 0; i < m_AvailableType.Count; ++i)
            {
                string iTypeString = m_AvailableType[i].ToString();

                // Case-insensitive substring match; an empty input matches every cached type.
                if (iTypeString.ToLower().Contains(m_Input.text.ToLower()))
                {
                    AddSuggestion(iTypeString.ToString());
                }
            }

            UpdateTextColor();

            break;

        case AutoCompleteStep.Method:

                // Text before the last '.' names the class and the rest filters methods, e.g.
                // "Foo.Mo" gives "Foo" and "Mo". Without a '.', nothing is listed and the color is
                // left as it was.
                int classStephId = m_Input.text.LastIndexOf('.');

                if (classStephId == -1)
                    return;

                string className = m_Input.text.Substring(0, classStephId);

                string methodName = m_Input.text.Substring(classStephId).Remove(0, 1);

                // Null when no cached type matches, which leaves no suggestions and turns the
                // input red.
                Type type = FindAvailableType(className);

                if (type == null)
                {
                    UpdateTextColor();
                    break;
                }

                MethodInfo[] allMethod = type.GetMethods(BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

                string writtenMethod = string.Empty;
                // If the fragment contains a '(', only the text after the first '(' is used as the
                // filter.
                if (methodName.Contains("("))
                {
                    string[] words = methodName.Split(new char[] { '(' });

                    if (words.Length > 1)
                    {
                        writtenMethod = words[1];
                    }
                }
                else
                    writtenMethod = methodName;

                for (int i = 0; i < allMethod.Length; ++i)
                {
                    string methodString = allMethod[i].ToString();

                    // Generic methods, whose text contains "[T]", are left out. The text before
                    // the first space is the return type and is dropped, so "Void Move(Vector3)"
                    // is shown as "Move(Vector3)".
                    if (methodString.ToLower().Contains(writtenMethod.ToLower()) && !methodString.Contains("[T]"))
                    {
                        AddSuggestion(methodString.Substring(methodString.IndexOf(' ') + 1));
                    }
                }
            
                UpdateTextColor();

                break;

        // No suggestions are built for arguments; the list stays empty and the color is not
        // updated.
        case AutoCompleteStep.Parameter:

                int methodStephId = m_Input.text.LastIndexOf('(');

                if (methodStephId == -1)
                    return;

                break;
        }
    }

    /// <summary>
    /// Red means the last rebuild added no suggestions; this relies on ClearSuggestion removing the
    /// children immediately.
    /// </summary>
    private void UpdateTextColor()
    {
        if (m_SuggestionParent.childCount == 0)
        {
            m_Input.textComponent.color = Color.red;
        }
        else
        {
            m_Input.textComponent.color = Color.white;
        }
    }

    /// <summary>
    /// No '.' means Class; a '.' with no '(' anywhere means Method; otherwise Parameter. Example:
    /// "Foo" is Class, "Foo.Mo" is Method and "Foo.Move(" is Parameter.
    /// </summary>
    public void UpdateAutoCompleteStep()
    {
        int lastPointId = m_Input.text.LastIndexOf('.');

        if (lastPointId < 0)
        {
            m_CurAutoCompleteStep = AutoCompleteStep.Class;
            return;
        }

        int lastParamOpenId = m_Input.text.IndexOf('(');

        if( lastParamOpenId < 0)
        {
            m_CurAutoCompleteStep = AutoCompleteStep.Method;
            return;
        }

        m_CurAutoCompleteStep = AutoCompleteStep.Parameter;
    }

    public void NextAutoCompleteStep()
    {
        // Advances one step, capped at Parameter.
        m_CurAutoCompleteStep = (AutoCompleteStep)m_CurAutoCompleteStep + 1;
        m_CurAutoCompleteStep = (AutoCompleteStep)Mathf.Min((int)m_CurAutoCompleteStep, (int)AutoCompleteStep.Parameter);

        UpdateSuggestionList();
    }

    private void AddSuggestion(string aSuggestion)
    {
        // The template is copied and activated; the scale is reset because SetParent keeps the
        // world scale by default.
        GameObject newSuggestion = Instantiate(m_Suggestion);
        newSuggestion.SetActive(true);
        newSuggestion.transform.SetParent(m_SuggestionParent);
        newSuggestion.transform.localScale = new Vector3(1, 1, 1);
        newSuggestion.GetComponentInChildren<Text>().text = aSuggestion;
    }

    /// <summary>
    /// A class pick replaces the text with the class name and a '.'. A method pick replaces what
    /// follows the last '.', so "Foo.Mo" with "Move(Vector3)" becomes "Foo.Move(Vector3)". In the
    /// Parameter step the text is unchanged.
    /// </summary>
    public void OnSuggestionClick(GameObject aGameObject)
    {
        switch(m_CurAutoCompleteStep)
        {
            // Auto complete
            case AutoCompleteStep.Class:

                m_Input.text = aGameObject.GetComponentInChildren<Text>().text + ".";

                break;

            case AutoCompleteStep.Method:

                m_Input.text = m_Input.text.Substring(0, m_Input.text.LastIndexOf(".")) + "." + aGameObject.GetComponentInChildren<Text>().text;

                break;
        }

        UpdateAutoCompleteStep();
    }
    private void ClearSuggestion()
    {
        // Runs backwards and uses DestroyImmediate so childCount drops at once, since
        // UpdateTextColor reads it in the same call.
        for (int i = m_SuggestionParent.childCount - 1; i >= 0; --i)
        {
            DestroyImmediate(m_SuggestionParent.GetChild(i).gameObject);
        }
    }
    #endregion

    #region LastCommands
    /// <summary>
    /// Moves toward newer commands and restores the stored unfinished line at the end. Example with
    /// history a, b and the typed line c stored: starting at index 0, it shows a, then b, then c.
    /// </summary>
    public void NextCommand()
    {
        // Already at the unfinished line, so nothing newer exists.
        if (m_LastCommand.Count <= 0 || m_LastCommandIndex == m_LastCommand.Count)
            return;
        
        string command = string.Empty;

        m_LastCommandIndex++;
        
        m_LastCommandIndex = Mathf.Clamp(m_LastCommandIndex, 0, m_LastCommand.Count);

        if (m_LastCommandIndex == m_LastCommand.Count)
        {
            command = m_CurCommand;
            // Back at the end, so the next PreviousCommand may store the typed line again.
            m_CanSaveCurCommand = true;
        }
        else
        {
            command = m_LastCommand[m_LastCommandIndex];
        }

        m_Input.text = command;
    }

    /// <summary>
    /// Moves toward older commands and stops at index 0. When it first leaves the end, it stores
    /// the typed line in m_CurCommand so that NextCommand can restore it.
    /// </summary>
    public void PreviousCommand()
    {
        if ( m_LastCommand.Count <= 0)
            return;

        if ( m_CanSaveCurCommand && m_LastCommandIndex == m_LastCommand.Count)
        {
            m_CurCommand        = m_Input.text;
            m_CanSaveCurCommand = false;
        }

        m_LastCommandIndex--;
        m_LastCommandIndex = Mathf.Max(m_LastCommandIndex, 0);

        m_Input.text = m_LastCommand[m_LastCommandIndex];
    }
    #endregion

    /// <summary>
    /// Searches the cache filled by the Class step: an exact match on the full type name wins;
    /// otherwise the first type whose name contains the text is used; otherwise null.
    /// </summary>
    private Type FindAvailableType(string aType)
    {
        for (int i = 0; i < m_AvailableType.Count; ++i)
        {
            if (m_AvailableType[i].ToString() == aType)
                return m_AvailableType[i];
        }

        for (int i = 0; i < m_AvailableType.Count; ++i)
        {
            if (!m_AvailableType[i].ToString().Contains(aType))
                continue;

            return m_AvailableType[i];
        }

        return null;
    }
}
