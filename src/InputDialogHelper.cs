/*
 * Static helpers that show an InputDialog2 modally and return its Result. The two ShowInputDialog
 * overloads pass -1 coordinates, so no start location is set.
 */
using System.Drawing; using Ngene;

class InputDialogHelper
{
    public static string ShowInputDialog(string message, string title)
    {
        return InputDialogHelper.ShowInputDialogAt(message, title, "", -1, -1);
    }

    public static string ShowInputDialog(string message, string title, string defaultText)
    {
        return InputDialogHelper.ShowInputDialogAt(message, title, defaultText, -1, -1);
    }

    public static string ShowInputDialogAt(string message, string title, string defaultText, int x, int y)
    {
        InputDialog2 dialog = new InputDialog2();
        dialog.Title = title;
        dialog.Message = message;
        dialog.InputText = defaultText;
        // Both coordinates must be non-negative; otherwise StartLocation is left unset.
        if (x >= 0 && y >= 0)
            dialog.StartLocation = new Point(x, y);
        dialog.ShowDialog();
        return dialog.Result;
    }
}
