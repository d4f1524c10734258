// Stand-in for the DevExpress WinForms controls (DevExpress.Utils): the appearance settings and
// small enums the designer code of src/ sets. Written from the callers in src/ only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Near }

    public enum Locations { Default, Left, Top, Right }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>
    /// Colours and font of a part of a control. Owners listen to Changed and copy the values
    /// that were set onto their Windows Forms control.
    /// </summary>
    public class AppearanceObject
    {
        private Color backColor, foreColor;
        private Font font;

        public event EventHandler Changed;

        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public Font Font { get { return font; } set { font = value; OnChanged(); } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Copies the font and colours that were set onto the control.</summary>
        internal void ApplyTo(Control control)
        {
            if (font != null) control.Font = font;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (!backColor.IsEmpty)
            {
                try { control.BackColor = backColor; }
                catch (ArgumentException) { } // a control that cannot be transparent keeps its colour
            }
        }

        /// <summary>Makes the control follow this appearance from now on.</summary>
        internal void Bind(Control control)
        {
            Changed += delegate { ApplyTo(control); };
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }
}
