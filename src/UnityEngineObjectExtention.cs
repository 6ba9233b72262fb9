/*
 * Lets Lua scripts test Unity objects with Unity's overloaded null comparison.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No), ReflectionUse]
public static class UnityEngineObjectExtention
{
    public static bool IsNull(this Object o)
    {
        return o == null;
    }
}
