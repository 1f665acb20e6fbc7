/*
 * Types that describe development commands: an attribute that can be placed once on a method to
 * tag it with a group and a command name, and a holder that pairs a display name with a reflected
 * MethodInfo.
 */
using System;

using System.Reflection;
using UnityEngine;

namespace Draradex.Development
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class DevOptionAttribute : Attribute
    {
        public readonly string group;
        public readonly string commandName;

        public DevOptionAttribute(string group, string commandName)
        {
            this.group = group;
            this.commandName = commandName;
        }
    }

    public class CommandInfo
    {
        public readonly string name;
        public MethodInfo methodInfo;

        public CommandInfo(string name, MethodInfo methodInfo)
        {
            this.name = name;
            this.methodInfo = methodInfo;
        }
    }

}
