// Stand-in for the DevExpress WinForms layout control (DevExpress.XtraLayout and .Utils).
// A LayoutControl is a Panel that places the controls of its items at the items' designed
// positions, scaled to its current size, and draws the item texts and group frames. A tabbed
// group gets a real TabControl strip; only the selected page's controls are shown.
// Written from the callers in src/ only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.XtraLayout
{
    using Padding = DevExpress.XtraLayout.Utils.Padding;

    public enum SizeConstraintsType { Default, Custom }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool AllowHotTrack { get; set; }
        public Padding Padding { get; set; } = new Padding(2);
        /// <summary>
        /// Spacing is stored but never read when items are placed, while the library keeps that
        /// space around the item.
        /// </summary>
        public Padding Spacing { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class SplitterItem : BaseLayoutItem { }

    public class SimpleSeparator : BaseLayoutItem { }

    public class SimpleLabelItem : BaseLayoutItem { }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public bool GroupBordersVisible { get; set; } = true;
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
    }

    public class OptionsItemText
    {
        /// <summary>
        /// This group-level distance is never read by the placement here, which uses only each
        /// item's own TextToControlDistance.
        /// </summary>
        public int TextToControlDistance { get; set; } = 5;
    }

    public class LayoutTabPageChangedEventArgs : EventArgs
    {
    }

    public delegate void LayoutTabPageChangedEventHandler(object sender, LayoutTabPageChangedEventArgs e);

    public class TabbedControlGroup : BaseLayoutItem
    {
        private int selectedIndex;
        private LayoutControlGroup pending;

        public List<BaseLayoutItem> TabPages { get; } = new List<BaseLayoutItem>();

        public event LayoutTabPageChangedEventHandler SelectedPageChanged;

        internal event EventHandler PageChanged;

        public int SelectedTabPageIndex
        {
            get { return pending != null && TabPages.Contains(pending) ? TabPages.IndexOf(pending) : selectedIndex; }
            set
            {
                LayoutControlGroup previous = SelectedTabPage;
                pending = null;
                selectedIndex = value;
                LayoutControlGroup page = SelectedTabPage;
                if (page == previous) return;
                PageChanged?.Invoke(this, EventArgs.Empty);
                SelectedPageChanged?.Invoke(this, new LayoutTabPageChangedEventArgs());
            }
        }

        public LayoutControlGroup SelectedTabPage
        {
            get
            {
                int i = SelectedTabPageIndex;
                return i >= 0 && i < TabPages.Count ? TabPages[i] as LayoutControlGroup : null;
            }
            set
            {
                if (TabPages.Contains(value)) SelectedTabPageIndex = TabPages.IndexOf(value);
                else pending = value; // the designer selects the page before adding the pages
            }
        }
    }

    /// <summary>
    /// Unlike the DevExpress layout control, which sizes items by its own rules, this Panel only
    /// scales each item's designed bounds by the ratio of its client size to Root.Size.
    /// AllowCustomization, OptionsCustomizationForm and OptionsView are stored but have no effect,
    /// and no customization menu or form is offered.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private bool initializing;
        private readonly Dictionary<TabbedControlGroup, TabControl> strips = new Dictionary<TabbedControlGroup, TabControl>();
        private readonly List<KeyValuePair<BaseLayoutItem, Rectangle>> placed = new List<KeyValuePair<BaseLayoutItem, Rectangle>>();
        private LayoutControlGroup root;
        private double scaleX = 1, scaleY = 1;
        private bool building, arranging;

        public LayoutControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public LayoutControlGroup Root
        {
            get { return root; }
            set { root = value; PerformLayout(); }
        }

        public List<BaseLayoutItem> HiddenItems { get; } = new List<BaseLayoutItem>();
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public LayoutOptionsView OptionsView { get; } = new LayoutOptionsView();

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (initializing || arranging || root == null) return;
            arranging = true;
            SuspendLayout();
            try
            {
                Arrange();
            }
            finally
            {
                ResumeLayout(false);
                arranging = false;
            }
        }

        private void Arrange()
        {
            placed.Clear();
            // For example, a Root of 400x300 shown in a 600x300 client gives scaleX 1.5 and scaleY
            // 1. An item at X 100 with width 200 then spans 150 to 450, whatever its size
            // constraints.
            scaleX = root.Size.Width > 0 ? (double)ClientSize.Width / root.Size.Width : 1;
            scaleY = root.Size.Height > 0 ? (double)ClientSize.Height / root.Size.Height : 1;
            PlaceGroup(root, Point.Empty, true, true);
            foreach (BaseLayoutItem item in HiddenItems) Show(item, false);
            Invalidate();
        }

        private Rectangle Scale(Point origin, BaseLayoutItem item)
        {
            int left = (int)Math.Round((origin.X + item.Location.X) * scaleX);
            int top = (int)Math.Round((origin.Y + item.Location.Y) * scaleY);
            int right = (int)Math.Round((origin.X + item.Location.X + item.Size.Width) * scaleX);
            int bottom = (int)Math.Round((origin.Y + item.Location.Y + item.Size.Height) * scaleY);
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Where the children of a container start: the space the children leave free is shared
        /// as equal side and bottom margins, and what is left at the top is the caption.
        /// </summary>
        private static Point ContentOrigin(BaseLayoutItem container, IEnumerable<BaseLayoutItem> children)
        {
            int right = 0, bottom = 0;
            foreach (BaseLayoutItem child in children)
            {
                right = Math.Max(right, child.Location.X + child.Size.Width);
                bottom = Math.Max(bottom, child.Location.Y + child.Size.Height);
            }
            int side = Math.Max(0, (container.Size.Width - right) / 2);
            int top = Math.Max(0, container.Size.Height - bottom - side);
            return new Point(container.Location.X + side, container.Location.Y + top);
        }

        private void PlaceGroup(LayoutControlGroup group, Point origin, bool visible, bool isRoot)
        {
            if (!isRoot && visible) placed.Add(new KeyValuePair<BaseLayoutItem, Rectangle>(group, Scale(origin, group)));
            Point inner = ContentOrigin(group, group.Items);
            inner.Offset(origin);
            foreach (BaseLayoutItem item in group.Items)
            {
                PlaceItem(item, inner, visible);
            }
        }

        private void PlaceItem(BaseLayoutItem item, Point origin, bool visible)
        {
            if (item is LayoutControlGroup)
            {
                PlaceGroup((LayoutControlGroup)item, origin, visible, false);
                return;
            }
            Rectangle bounds = Scale(origin, item);
            TabbedControlGroup tabbed = item as TabbedControlGroup;
            if (tabbed != null)
            {
                TabControl strip = Strip(tabbed);
                strip.Bounds = bounds;
                strip.Visible = visible;
                strip.SendToBack();
                Point inner = ContentOrigin(tabbed, tabbed.TabPages);
                inner.Offset(origin);
                LayoutControlGroup selected = tabbed.SelectedTabPage;
                if (strip.SelectedIndex != tabbed.SelectedTabPageIndex && tabbed.SelectedTabPageIndex < strip.TabCount)
                    strip.SelectedIndex = tabbed.SelectedTabPageIndex;
                foreach (BaseLayoutItem page in tabbed.TabPages)
                {
                    LayoutControlGroup pageGroup = page as LayoutControlGroup;
                    if (pageGroup != null) PlaceGroupContent(pageGroup, inner, visible && pageGroup == selected);
                }
                return;
            }
            if (visible) placed.Add(new KeyValuePair<BaseLayoutItem, Rectangle>(item, bounds));
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem == null || controlItem.Control == null) return;
            Control control = controlItem.Control;
            if (control.Parent == null) Controls.Add(control);
            Rectangle area = bounds;
            area = Rectangle.FromLTRB(area.Left + item.Padding.Left, area.Top + item.Padding.Top,
                area.Right - item.Padding.Right, area.Bottom - item.Padding.Bottom);
            if (item.TextVisible)
            {
                Size text = TextSizeOf(item);
                // Only Top moves the control down. Left, Right and Default all put the text to the
                // left of the control here, where the library would put Right text after the
                // control.
                if (item.TextLocation == Locations.Top) area = Rectangle.FromLTRB(area.Left, area.Top + text.Height, area.Right, area.Bottom);
                else if (text.Width > 0) area = Rectangle.FromLTRB(area.Left + text.Width + item.TextToControlDistance, area.Top, area.Right, area.Bottom);
            }
            // Only MaxSize is applied for custom constraints. MinSize is ignored here, while the
            // library keeps items at least that large.
            if (item.SizeConstraintsType == SizeConstraintsType.Custom)
            {
                if (item.MaxSize.Width > 0) area.Width = Math.Min(area.Width, item.MaxSize.Width);
                if (item.MaxSize.Height > 0) area.Height = Math.Min(area.Height, item.MaxSize.Height);
            }
            control.Bounds = new Rectangle(area.X, area.Y, Math.Max(0, area.Width), Math.Max(0, area.Height));
            control.Visible = visible;
            if (visible) control.BringToFront();
        }

        /// <summary>A tab page lies inside the tabbed group's strip; it has no frame of its own.</summary>
        private void PlaceGroupContent(LayoutControlGroup page, Point origin, bool visible)
        {
            Point inner = ContentOrigin(page, page.Items);
            inner.Offset(origin);
            foreach (BaseLayoutItem item in page.Items) PlaceItem(item, inner, visible);
        }

        private void Show(BaseLayoutItem item, bool visible)
        {
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem != null && controlItem.Control != null) controlItem.Control.Visible = visible;
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null) foreach (BaseLayoutItem child in group.Items) Show(child, visible);
        }

        private TabControl Strip(TabbedControlGroup tabbed)
        {
            TabControl strip;
            if (strips.TryGetValue(tabbed, out strip) && strip.TabCount == tabbed.TabPages.Count) return strip;
            if (strip == null)
            {
                strip = new TabControl();
                strips[tabbed] = strip;
                Controls.Add(strip);
                strip.SelectedIndexChanged += delegate
                {
                    if (!building && strip.SelectedIndex >= 0) tabbed.SelectedTabPageIndex = strip.SelectedIndex;
                };
                tabbed.PageChanged += delegate { PerformLayout(); };
            }
            building = true;
            strip.TabPages.Clear();
            foreach (BaseLayoutItem page in tabbed.TabPages) strip.TabPages.Add(page.Text ?? page.Name ?? "");
            building = false;
            return strip;
        }

        private Size TextSizeOf(BaseLayoutItem item)
        {
            if (item.TextSize.Width > 0 || item.TextSize.Height > 0) return item.TextSize;
            if (string.IsNullOrEmpty(item.Text)) return Size.Empty;
            return TextRenderer.MeasureText(item.Text, Font);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (KeyValuePair<BaseLayoutItem, Rectangle> pair in placed)
            {
                BaseLayoutItem item = pair.Key;
                Rectangle r = pair.Value;
                if (item is LayoutControlGroup)
                {
                    LayoutControlGroup group = (LayoutControlGroup)item;
                    if (!group.GroupBordersVisible) continue;
                    ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    if (group.TextVisible && !string.IsNullOrEmpty(group.Text))
                        TextRenderer.DrawText(e.Graphics, group.Text, Font, new Point(r.X + 4, r.Y + 2), ForeColor);
                }
                else if (item is SimpleSeparator)
                {
                    if (r.Width >= r.Height) e.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
                    else e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + r.Width / 2, r.Top, r.Left + r.Width / 2, r.Bottom);
                }
                else if (item is SimpleLabelItem || (item is LayoutControlItem && item.TextVisible))
                {
                    if (string.IsNullOrEmpty(item.Text)) continue;
                    Rectangle text = new Rectangle(r.X + item.Padding.Left, r.Y + item.Padding.Top, r.Width, r.Height);
                    if (item is LayoutControlItem)
                    {
                        Size size = TextSizeOf(item);
                        text.Size = item.TextLocation == Locations.Top ? new Size(r.Width, size.Height) : new Size(size.Width, r.Height - item.Padding.Top - item.Padding.Bottom);
                    }
                    TextRenderer.DrawText(e.Graphics, item.Text, Font, text, ForeColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutOptionsView
    {
        public bool UseParentAutoScaleFactor { get; set; }
    }
}
