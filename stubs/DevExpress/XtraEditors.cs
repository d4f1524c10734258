// Stand-in for the DevExpress WinForms editors (DevExpress.XtraEditors and its .Controls,
// .Repository and .Mask namespaces). Each editor is the Windows Forms control of the same kind
// plus the members the code in src/ calls. Written from the callers in src/ only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates the DevExpress WinForms editors by deriving each one from the matching Windows
    /// Forms control. A repository item holds an editor's settings and raises its internal Changed
    /// event when certain settings are set. The owning control handles that event by copying those
    /// settings onto its base control. Settings whose setters do not call OnChanged are stored and
    /// otherwise ignored.
    /// </summary>
    public enum ImageLocation { MiddleCenter }

    public class XtraForm : Form { }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() { AutoScroll = true; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance.Bind(this); }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// StyleController is only stored on every editor here; in DevExpress the assigned style
        /// controller supplies the editor's appearance and border.
        /// </summary>
        public object StyleController { get; set; }
    }

    public class SimpleButton : Button
    {
        private ToolTip tip;
        private string toolTip;

        public object StyleController { get; set; }

        /// <summary>Text shown when the mouse rests on the button.</summary>
        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                if (tip == null) tip = new ToolTip();
                tip.SetToolTip(this, value);
            }
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties.Changed += delegate { ApplyProperties(); }; }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public object StyleController { get; set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }

        private void ApplyProperties()
        {
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            ReadOnly = Properties.ReadOnly;
            PasswordChar = Properties.PasswordChar;
        }
    }

    public class ButtonEdit : TextEdit { }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties.Changed += delegate { Text = Properties.Caption; }; }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        public object StyleController { get; set; }

        public object EditValue
        {
            get { return Checked; }
            // Any value other than a boolean true unchecks the box, and ValueUnchecked and
            // ValueGrayed are never read; DevExpress maps EditValue through the ValueChecked,
            // ValueUnchecked and ValueGrayed settings.
            set { Checked = value is bool && (bool)value; }
        }
    }

    /// <summary>A NumericUpDown whose limits come from Properties; MinValue = MaxValue = 0 means no limits.</summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Properties.Changed += delegate { ApplyProperties(); };
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
        public object StyleController { get; set; }

        /// <summary>Values outside the limits are moved to the nearest limit instead of throwing.</summary>
        public new decimal Value
        {
            get { return base.Value; }
            set
            {
                if (Properties.IsFloatValue)
                {
                    int scale = (decimal.GetBits(value)[3] >> 16) & 0xFF;
                    DecimalPlaces = Math.Max(DecimalPlaces, Math.Min(scale, 10));
                }
                base.Value = Math.Max(Minimum, Math.Min(Maximum, value));
            }
        }

        public object EditValue
        {
            get { return Value; }
            set { Value = value == null ? 0m : Convert.ToDecimal(value); }
        }

        private void ApplyProperties()
        {
            RepositoryItemSpinEdit p = Properties;
            bool unlimited = p.MinValue == 0m && p.MaxValue == 0m;
            decimal min = unlimited ? decimal.MinValue : Math.Min(p.MinValue, p.MaxValue);
            decimal max = unlimited ? decimal.MaxValue : p.MaxValue;
            Minimum = decimal.MinValue;
            Maximum = max;
            Minimum = min;
            Increment = p.Increment;
            if (!p.IsFloatValue) DecimalPlaces = 0;
            else if (DecimalPlaces == 0) DecimalPlaces = 2;
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public object StyleController { get; set; }

        public SortOrder SortOrder
        {
            get { return Sorted ? SortOrder.Ascending : SortOrder.None; }
            set { Sorted = value != SortOrder.None; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel holding one RadioButton per item of Properties.Items.</summary>
    public class RadioGroup : Panel
    {
        private int selectedIndex = -1;

        public RadioGroup()
        {
            Properties.Changed += delegate { BuildButtons(); };
            Properties.Appearance.Bind(this);
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();
        public object StyleController { get; set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= Properties.Items.Count) value = -1;
                if (value == selectedIndex) return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                {
                    ((RadioButton)Controls[i]).Checked = i == value;
                }
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return selectedIndex < 0 ? null : Properties.Items[selectedIndex].Value; }
            set { SelectedIndex = Properties.Items.FindIndex(item => Equals(item.Value, value)); }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int n = Controls.Count;
            for (int i = 0; i < n; i++)
            {
                int top = ClientSize.Height * i / n, bottom = ClientSize.Height * (i + 1) / n;
                Controls[i].SetBounds(4, top, Math.Max(0, ClientSize.Width - 8), bottom - top);
            }
        }

        private void BuildButtons()
        {
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (Controls.Count == Properties.Items.Count) return;
            Controls.Clear();
            foreach (RadioGroupItem item in Properties.Items)
            {
                RadioButton button = new RadioButton { Text = item.Description, AutoCheck = false };
                button.Click += delegate { SelectedIndex = Controls.IndexOf(button); };
                Controls.Add(button);
            }
            for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == selectedIndex;
            PerformLayout();
        }
    }

    /// <summary>
    /// A SplitContainer whose two sides are panels that also take the DevExpress border style and
    /// minimum size. Horizontal = true puts the panels side by side.
    /// </summary>
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int position = -1;
        private bool applying;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel(this, true);
            Panel2 = new SplitGroupPanel(this, false);
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
            Orientation = Orientation.Vertical;
            SplitterMoved += delegate { if (!applying) position = SplitterDistance; };
        }

        public new SplitGroupPanel Panel1 { get; }
        public new SplitGroupPanel Panel2 { get; }

        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); }
        }

        /// <summary>Size of the first panel in pixels.</summary>
        public int SplitterPosition
        {
            get { return position < 0 ? SplitterDistance : position; }
            set { position = value; ApplyPosition(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplyPosition();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            EndInit();
            ApplyPosition();
        }

        private void ApplyPosition()
        {
            if (position < 0) return;
            int room = (Horizontal ? Width : Height) - SplitterWidth - Panel2MinSize;
            int distance = Math.Max(Panel1MinSize, Math.Min(position, room));
            if (distance < Panel1MinSize || distance == SplitterDistance) return;
            applying = true;
            try { SplitterDistance = distance; }
            catch (InvalidOperationException) { }
            catch (ArgumentOutOfRangeException) { }
            finally { applying = false; }
        }

        internal void SetMinSize(bool first, int value)
        {
            try
            {
                if (first) Panel1MinSize = value; else Panel2MinSize = value;
            }
            catch (ArgumentOutOfRangeException) { }
            catch (InvalidOperationException) { }
        }
    }

    /// <summary>One side of a SplitContainerControl.</summary>
    public class SplitGroupPanel : Panel
    {
        private readonly SplitContainerControl owner;
        private readonly bool first;
        private int minSize;

        internal SplitGroupPanel(SplitContainerControl owner, bool first)
        {
            this.owner = owner;
            this.first = first;
            Dock = DockStyle.Fill;
        }

        public int MinSize
        {
            get { return minSize; }
            set { minSize = value; owner.SetMinSize(first, value); }
        }

        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Flat }

    public enum ButtonPredefines { Glyph, Combo }

    public enum CheckStyles { Standard }

    public enum SpinStyles { Vertical, Horizontal }

    public enum StyleIndeterminate { Inactive }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Combo) { }

        /// <summary>
        /// Every constructor ignores its arguments, so kind, caption, image, tool tip and the rest
        /// are dropped; the DevExpress EditorButton keeps them in its Kind, Caption and related
        /// properties.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            string toolTip, object tag, object superTip, bool enableImageTransparency) : this(kind) { }
    }

    public class ButtonPressedEventArgs : EventArgs { }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; }
        public string Description { get; }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of an editor: the Properties of a control, or an editor that a grid or tree column
    /// uses for its cells. Changed tells the owning control to take the new values.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;
        private BorderStyles borderStyle;

        internal event EventHandler Changed;

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }
        public BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; OnChanged(); } }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char passwordChar;

        public bool AllowFocused { get; set; }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnChanged(); } }
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();

        public event CustomDisplayTextEventHandler CustomDisplayText;

        /// <summary>The text a cell shows for a value, after the CustomDisplayText handlers.</summary>
        internal string GetDisplayText(object value, string text)
        {
            if (CustomDisplayText == null) return text;
            // Handlers here see only the display text and never the value argument, while the
            // DevExpress event arguments also carry the cell's Value.
            CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public TextEditStyles TextEditStyle { get; set; }

        /// <summary>
        /// Nothing in this stub raises ButtonPressed, so its handlers never run; DevExpress raises
        /// it when an editor button is clicked.
        /// </summary>
        public event ButtonPressedEventHandler ButtonPressed;
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public bool AutoComplete { get; set; }
        public bool PopupSizeable { get; set; }
        public List<object> Items { get; } = new List<object>();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue, maxValue, increment = 1m;
        private bool isFloatValue = true;

        public bool HideSelection { get; set; }
        /// <summary>
        /// EditMask is stored but no editor reads it, whereas DevExpress formats and restricts the
        /// typed input by the mask.
        /// </summary>
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public SpinStyles SpinStyle { get; set; }
        public bool IsFloatValue { get { return isFloatValue; } set { isFloatValue = value; OnChanged(); } }
        public decimal MinValue { get { return minValue; } set { minValue = value; OnChanged(); } }
        public decimal MaxValue { get { return maxValue; } set { maxValue = value; OnChanged(); } }
        public decimal Increment { get { return increment; } set { increment = value; OnChanged(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption;

        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public bool AllowGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public object ValueGrayed { get; set; }
        public object ValueUnchecked { get; set; }

        /// <summary>
        /// CheckedChanged is raised only through RaiseCheckedChanged, which CheckEdit never calls;
        /// DevExpress raises it whenever the editor's check state changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        internal void RaiseCheckedChanged(object sender)
        {
            CheckedChanged?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; }

        public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection(this); }

        public class RadioGroupItemCollection : List<RadioGroupItem>
        {
            private readonly RepositoryItemRadioGroup owner;

            internal RadioGroupItemCollection(RepositoryItemRadioGroup owner) { this.owner = owner; }

            public new void AddRange(IEnumerable<RadioGroupItem> items)
            {
                base.AddRange(items);
                owner.OnChanged();
            }
        }
    }
}
