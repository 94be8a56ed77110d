/// <summary>
/// Thrown when a controller reply cannot be parsed; the message names the reply.
/// </summary>
public class NotParseableException : java.lang.Exception
{
	public NotParseableException(string message)
		: base(message)
	{
	}
}
