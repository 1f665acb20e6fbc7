/*
 * Property attribute carrying a type and a flag for whether abstract types should count; it holds
 * data only.
 */
using System;
using UnityEngine;

namespace DalreTor.HexaWord.Utility
{
  public class TypeAttribute : PropertyAttribute
  {
    
    public Type type;
    public bool considerAbstracts;

    public TypeAttribute(Type type, bool considerAbstracts)
    {
      this.type = type;
      this.considerAbstracts = considerAbstracts;
    }
  }
}
