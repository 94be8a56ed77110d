// Stands in for the IKVM runtime (IKVM.Attributes, IKVM.Runtime, ikvm.internal) that the Trend driver
// (TrendTCPDriver) was translated against. Only the members the driver calls; see README.md, "Stand-ins".
using System;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001,
        Private = 0x0002,
        Protected = 0x0004,
        Static = 0x0008,
        Final = 0x0010,
        Super = 0x0020,
        Synchronized = 0x0020,
        Synthetic = 0x1000,
        Enum = 0x4000
    }

    [Flags]
    public enum HideFromJavaFlags
    {
        All = 0,
        Code = 1,
        Reflection = 2,
        StackWalk = 4,
        StackTrace = 8,
        DynamicInvokers = 16,
        StubsAndCode = 32
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ModifiersAttribute : Attribute
    {
        public ModifiersAttribute(Modifiers modifiers) { Modifiers = modifiers; }
        public Modifiers Modifiers { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        public LineNumberTableAttribute(ushort lineNumber) { }
        public LineNumberTableAttribute(byte[] table) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute
    {
        public SignatureAttribute(string signature) { Signature = signature; }
        public string Signature { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideFromJavaAttribute : Attribute
    {
        public HideFromJavaAttribute() { }
        public HideFromJavaAttribute(HideFromJavaFlags flags) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThrowsAttribute : Attribute
    {
        public ThrowsAttribute(params string[] classes) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(string[] interfaces) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SourceFileAttribute : Attribute
    {
        public SourceFileAttribute(string file) { }
    }
}

namespace IKVM.Runtime
{
    public static class ByteCodeHelper
    {
        public enum MapFlags { None = 0, NoRemapping = 1, Unused = 2 }

        /// <summary>
        /// Gives the exception as the Java type T. A .NET exception (index, null reference, disposed
        /// socket...) becomes a java.lang.RuntimeException, as the IKVM runtime maps them; null means
        /// it is no T and the caller rethrows.
        /// </summary>
        public static T MapException<T>(Exception x, MapFlags mode) where T : Exception
        {
            if (x is T t)
                return t;
            if (x is java.lang.Throwable)
                return null;
            return new java.lang.RuntimeException(x.Message, x) as T;
        }

        /// <summary>The classes' static set-up always runs here: nothing is initialised ahead of them.</summary>
        public static bool isAlreadyInited(string className) => false;
    }
}

namespace ikvm.@internal
{
    /// <summary>The java.lang.Class of T: one instance per type, so it can serve as a lock.</summary>
    public static class ClassLiteral<T>
    {
        public static readonly java.lang.Class Value = java.lang.Class.of(typeof(T));
    }
}
