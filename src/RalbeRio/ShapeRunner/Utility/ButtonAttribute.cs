using System;
using UnityEngine;

namespace RalbeRio.ShapeRunner.Utility
{
  // A Simple Action container for use when wrapping an action.
  [System.Serializable]
  public class ButtonAction
  {
    /// <summary>
    /// Holds the delegate to run when the wrapped action fires. It is set through the constructor.
    /// </summary>
    public Action action;

    public ButtonAction(Action action)
    {
      this.action = action;
    }
  }

  /// <summary>
  /// An attribute that attaches to a string value and allows the editor to draw a button with the given name that
  /// executes a function on the object.
  /// </summary>
  public class ButtonAttribute : PropertyAttribute
  {
    public string name;
    /// <summary>
    /// The name of a method on the target object to call when the button is pressed, not a
    /// delegate.
    /// </summary>
    public string callBackName;

    public ButtonAttribute(string name, string callBackName)
    {
      this.name = name;
      this.callBackName = callBackName;
    }
  }
}
