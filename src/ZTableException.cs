using System;

/// <summary>
/// Thrown when a table's data can not be read.
/// </summary>
public class ZTableException : Exception
{
	public ZTableException(string message) : base(message)
	{}

	public static ZTableException ErrorReader(string format, params object[] args)
	{
		return new ZTableException(string.Format(format, args));
	}
}
