/// <summary>
/// Receives a message line from a running design step; sender is the step's model.
/// </summary>
public delegate void Config(object sender, string message);
