using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The GM console: runs a typed line as the CommandItems command named by its first word
/// ("gm push level", "openui SystemMessagePanel", "scene"). The words after it are the command's
/// arguments; the last argument takes the rest of the line, a missing one its type's default.
/// </summary>
public static class CommandConsole
{
    private static Dictionary<string, MethodInfo> s_commands;

    /// <summary>False if the line names no command or its arguments do not convert.</summary>
    public static bool Run(string line)
    {
        if (s_commands == null)
        {
            s_commands = new Dictionary<string, MethodInfo>();
            foreach (MethodInfo method in typeof(CommandItems).GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                CommandItemAttribute item = (CommandItemAttribute)Attribute.GetCustomAttribute(method, typeof(CommandItemAttribute));
                if (item != null)
                {
                    s_commands[item.Name] = method;
                }
            }
        }
        string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        MethodInfo command;
        if (words.Length == 0 || !s_commands.TryGetValue(words[0], out command))
        {
            Debug.LogWarning("unknown command: " + line);
            return false;
        }
        ParameterInfo[] parameters = command.GetParameters();
        string[] values = parameters.Length == 0 || words.Length < 2 ? new string[0]
            : words[1].Split(new char[] { ' ' }, parameters.Length, StringSplitOptions.RemoveEmptyEntries);
        object[] args = new object[parameters.Length];
        try
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                args[i] = i < values.Length ? Convert.ChangeType(values[i].Trim(), type, CultureInfo.InvariantCulture)
                    : (type.IsValueType ? Activator.CreateInstance(type) : string.Empty);
            }
        }
        catch (FormatException)
        {
            Debug.LogWarning("bad arguments: " + line);
            return false;
        }
        try
        {
            command.Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return false;
        }
        return true;
    }
}
