using System.Collections.Generic;

/// <summary>
/// Polled by long loops; returns true when the work should stop.
/// </summary>
public delegate bool CancelCheck();

/// <summary>
/// Receives a log line from a design build.
/// </summary>
public delegate void Build2(string message);

/// <summary>
/// Raised by a design matrix after its values changed.
/// </summary>
public delegate void ChangeHandler(DesignMatrix matrix);

/// <summary>
/// Carries a set of named progress values (counts, scores) from a run.
/// </summary>
public delegate void ProgressHandler(object sender, Dictionary<string, object> values);
