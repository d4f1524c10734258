using Ngene;

/// <summary>Raised when a design format was changed or saved by an editor.</summary>
public delegate void DesignChangedHandler(object sender, DesignFormat format);
