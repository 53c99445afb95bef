/*
 * Marks a method or property, possibly several times, as a cheat with a category and title,
 * optionally bound to a Unity KeyCode that Key exposes.
 */
using UnityEngine;
using System;


namespace Allalor.Igloo.CheatManager
{
  [AttributeUsage(AttributeTargets.Method|AttributeTargets.Property,AllowMultiple = true)]
  public class CheatKeyCodeAttribute : CheatAttribute
  {
    protected KeyCode keyCode;

    public CheatKeyCodeAttribute (string aCategory, string aTitle, KeyCode aKeyCode) : base (aCategory, aTitle)
    {
      keyCode = aKeyCode;
    }

    /// <summary>
    /// This overload never sets keyCode, so Key returns KeyCode.None.
    /// </summary>
    public CheatKeyCodeAttribute (string aCategory, string aTitle, bool aIsValidation = false) : base (aCategory, aTitle, aIsValidation)
    {
    }

    public KeyCode Key
    {
      get { return keyCode; }
    }
  }
}
