/*
 * A checked exception that carries only the message passed to its base.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;

public class TimedoutException : java.lang.Exception
{
	[LineNumberTable(new byte[] { 159, 145, 103 })]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public TimedoutException(string message)
		: base(message)
	{
	}
}
