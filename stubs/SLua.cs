// Stand-in for SLua's scripting API: the attribute that marks a class for Lua. No Lua runs here.
using System;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomLuaClass : Attribute
    {
    }
}
