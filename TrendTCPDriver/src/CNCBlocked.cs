/*
 * Defines an exception type that only passes a caller-supplied message to the base
 * java.lang.Exception and adds no fields or behavior.
 */
using IKVM.Attributes;
using java.lang;
using System.Runtime.CompilerServices;

[SourceFile("CNCBlocked.java")]
public class CNCBlocked : Exception
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        145,
        103
    })]
    public CNCBlocked(string message)
        : base(message)
    {
    }
}
