/// <summary>
/// Raised by Ngene.PropertyElement whenever its Show flag is set, with the new value.
/// </summary>
public delegate void ShowChangedEventHandler(bool shown, Ngene.PropertyElement element);
