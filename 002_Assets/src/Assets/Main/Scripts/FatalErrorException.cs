/*
 * The exception thrown by FatalError.Check after it reports. Check rethrows it unchanged when it
 * arrives as the inner exception.
 */
using System;
using UnityEngine;

public class FatalErrorException : Exception
{
	public FatalErrorException ()
	{
	}

	public FatalErrorException (string message)
		: base (message)
	{
	}

	public FatalErrorException (string message,Exception innerException)
		: base (message, innerException)
	{
	}
}
