/*
 * Exception with an optional message and no added members.
 */
using System;

class ProcessingException : Exception
{
    public ProcessingException()
    {
    }

    public ProcessingException(string message) : base(message)
    {
    }
}
