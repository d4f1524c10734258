/// <summary>
/// Receives a message line from a running design step; sender is the step's model.
/// </summary>
public delegate void MessageHandler(object sender, string message);
