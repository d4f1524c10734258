/*
 * Declares an internal exception that carries no message or data of its own.
 */
using System;

internal class StopRequestedException : Exception
{
    public StopRequestedException()
    {
    }
}
