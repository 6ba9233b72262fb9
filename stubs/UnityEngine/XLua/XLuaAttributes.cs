// Stand-in for the xLua plug-in's code-generation attributes (Hotfix, LuaCallCSharp,
// ReflectionUse) and their flags: markers only, no Lua runtime.
using System;

namespace XLua
{
    [Flags]
    public enum HotfixFlag
    {
        Stateless = 0,
        Stateful = 1,
    }

    public enum GenFlag
    {
        No = 0,
        GCOptimize = 1,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class HotfixAttribute : Attribute
    {
        public HotfixFlag Flag { get; }
        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless) { Flag = e; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag Flag { get; }
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No) { Flag = flag; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReflectionUseAttribute : Attribute { }
}
