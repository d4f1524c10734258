/// <summary>
/// Run state change of a design model (starting, completed, failed, stopped).
/// </summary>
public delegate void NotifyHandler(object sender);

/// <summary>
/// Status line of a running step.
/// </summary>
public delegate void StatusHandler(object sender, string status);

/// <summary>
/// An estimated model is ready to be reported.
/// </summary>
public delegate void ReportHandler(object sender, ChoiceModel model);

/// <summary>
/// A step published a new best design.
/// </summary>
public delegate void ItemCompletedHandler(object sender, Candidate candidate);

/// <summary>
/// Raised by the root of a selection tree when one of its nodes was picked.
/// </summary>
public delegate void ResultHandler(DesignNode2 node);
