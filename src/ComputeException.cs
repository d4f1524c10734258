using System;

/// <summary>
/// Thrown when a numerical step of a model fit fails (for example a singular matrix or a
/// likelihood that is not finite), so the caller can retry with another method.
/// </summary>
public class ComputeException : Exception
{
    public ComputeException()
    {
    }

    public ComputeException(string message)
        : base(message)
    {
    }

    public ComputeException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
