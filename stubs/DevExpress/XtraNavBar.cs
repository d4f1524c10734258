// Stand-in for the DevExpress WinForms navigation bar (DevExpress.XtraNavBar and .ViewInfo).
// A NavBarControl is a TreeView: each visible group is a top node and each link of a visible
// item is a child node. Pressing a link raises the item's LinkPressed, clicking it the
// control's LinkClicked. Written from the callers in src/ only.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>
    /// These registrators are empty, so assigning one to the control's View does not change its
    /// painting.
    /// </summary>
    public class SkinExplorerBarViewInfoRegistrator { }

    public class SkinNavigationPaneViewInfoRegistrator { }
}

namespace DevExpress.XtraNavBar
{
    public enum NavBarViewKind { Default, NavigationPane }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }

        public NavBarItemLink Link { get; }
    }

    public class NavBarHitInfo
    {
        internal NavBarHitInfo(NavBarItemLink link) { Link = link; }

        /// <summary>The link under the point, or null.</summary>
        public NavBarItemLink Link { get; }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }

        public NavBarItem Item { get; }
        public string Caption { get { return Item.Caption; } }
    }

    public class NavBarItem
    {
        private string caption, hint;
        private bool visible = true;
        private int smallImageIndex = -1;
        internal NavBarControl Owner;

        public string Name { get; set; }
        public object Tag { get; set; }
        public int LargeImageIndex { get; set; }
        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public string Hint { get { return hint; } set { hint = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public int SmallImageIndex { get { return smallImageIndex; } set { smallImageIndex = value; Changed(); } }

        public event NavBarLinkEventHandler LinkPressed;

        internal void RaiseLinkPressed(NavBarItemLink link)
        {
            LinkPressed?.Invoke(this, new NavBarLinkEventArgs(link));
        }

        private void Changed()
        {
            Owner?.Rebuild();
        }
    }

    public class NavBarGroup
    {
        private string caption;
        private bool expanded, visible = true;
        internal NavBarControl Owner;

        public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }

        public string Name { get; set; }
        /// <summary>
        /// LargeImage is stored but never drawn. Only an item's SmallImageIndex reaches the tree,
        /// through SmallImages.
        /// </summary>
        public Image LargeImage { get; set; }
        public NavLinkCollection ItemLinks { get; }
        public string Caption { get { return caption; } set { caption = value; Owner?.Rebuild(); } }
        public bool Visible { get { return visible; } set { visible = value; Owner?.Rebuild(); } }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; Owner?.Rebuild(); }
        }

        internal void SetExpanded(bool value) { expanded = value; }
    }

    public class NavLinkCollection : Collection<NavBarItemLink>
    {
        private readonly NavBarGroup group;

        internal NavLinkCollection(NavBarGroup group) { this.group = group; }

        public NavBarItemLink Add(NavBarItem item)
        {
            NavBarItemLink link = new NavBarItemLink(item);
            Add(link);
            return link;
        }

        public void AddRange(NavBarItemLink[] links)
        {
            foreach (NavBarItemLink link in links) Add(link);
        }

        protected override void InsertItem(int index, NavBarItemLink item)
        {
            base.InsertItem(index, item);
            group.Owner?.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            group.Owner?.Rebuild();
        }
    }

    public class NavGroupCollection : Collection<NavBarGroup>
    {
        private readonly NavBarControl owner;

        internal NavGroupCollection(NavBarControl owner) { this.owner = owner; }

        /// <summary>The group with this Name, or null.</summary>
        public NavBarGroup this[string name]
        {
            get
            {
                foreach (NavBarGroup group in this) if (group.Name == name) return group;
                return null;
            }
        }

        public void AddRange(NavBarGroup[] groups)
        {
            foreach (NavBarGroup group in groups) Add(group);
        }

        protected override void InsertItem(int index, NavBarGroup item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
            owner.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            owner.Rebuild();
        }
    }

    public class NavItemCollection : Collection<NavBarItem>
    {
        private readonly NavBarControl owner;

        internal NavItemCollection(NavBarControl owner) { this.owner = owner; }

        /// <summary>Creates a new item, adds it and returns it.</summary>
        public NavBarItem Add()
        {
            NavBarItem item = new NavBarItem();
            Add(item);
            return item;
        }

        public void AddRange(NavBarItem[] items)
        {
            foreach (NavBarItem item in items) Add(item);
        }

        protected override void InsertItem(int index, NavBarItem item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
        }

        /// <summary>Removing an item also removes its links from every group.</summary>
        protected override void RemoveItem(int index)
        {
            NavBarItem item = this[index];
            base.RemoveItem(index);
            item.Owner = null;
            foreach (NavBarGroup group in owner.Groups)
            {
                for (int i = group.ItemLinks.Count - 1; i >= 0; i--)
                {
                    if (group.ItemLinks[i].Item == item) group.ItemLinks.RemoveAt(i);
                }
            }
            owner.Rebuild();
        }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; }
    }

    /// <summary>
    /// Unlike the DevExpress navigation bar, which draws its own group headers and link lists, this
    /// is a TreeView. PaintStyleKind, View, OptionsNavPane, NavigationPaneMaxVisibleGroups and
    /// ContentButtonHint are stored but change nothing about how it looks.
    /// </summary>
    public class NavBarControl : TreeView, ISupportInitialize
    {
        private bool initializing, rebuilding;

        public NavBarControl()
        {
            Groups = new NavGroupCollection(this);
            Items = new NavItemCollection(this);
            ShowNodeToolTips = true;
            HideSelection = false;
            FullRowSelect = true;
        }

        public NavGroupCollection Groups { get; }
        public NavItemCollection Items { get; }
        /// <summary>
        /// ActiveGroup is only stored here. Setting it does not change which group is shown, as it
        /// does in the library's navigation pane view.
        /// </summary>
        public NavBarGroup ActiveGroup { get; set; }
        public object ContentButtonHint { get; set; }
        public int NavigationPaneMaxVisibleGroups { get; set; }
        public bool NavigationPaneOverflowPanelUseSmallImages { get; set; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public NavBarViewKind PaintStyleKind { get; set; }
        public object View { get; set; }

        public ImageList SmallImages
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>
        /// Only NoBorder is kept. Every other BorderStyles value becomes a single border and reads
        /// back as Default.
        /// </summary>
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public event NavBarLinkEventHandler LinkClicked;

        /// <summary>The link whose node is selected, or null.</summary>
        public NavBarItemLink SelectedLink
        {
            get { return SelectedNode == null ? null : SelectedNode.Tag as NavBarItemLink; }
        }

        public NavBarHitInfo CalcHitInfo(Point point)
        {
            TreeNode node = GetNodeAt(point);
            return new NavBarHitInfo(node == null ? null : node.Tag as NavBarItemLink);
        }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            Rebuild();
        }

        /// <summary>Shows the groups and links again after any change of them.</summary>
        internal void Rebuild()
        {
            if (initializing || rebuilding) return;
            rebuilding = true;
            NavBarItemLink selected = SelectedLink;
            BeginUpdate();
            try
            {
                Nodes.Clear();
                foreach (NavBarGroup group in Groups)
                {
                    if (!group.Visible) continue;
                    TreeNode groupNode = Nodes.Add(group.Caption ?? "");
                    groupNode.Tag = group;
                    foreach (NavBarItemLink link in group.ItemLinks)
                    {
                        if (!link.Item.Visible) continue;
                        TreeNode linkNode = groupNode.Nodes.Add(link.Item.Caption ?? "");
                        linkNode.Tag = link;
                        linkNode.ToolTipText = link.Item.Hint ?? "";
                        linkNode.ImageIndex = linkNode.SelectedImageIndex = link.Item.SmallImageIndex;
                        if (link == selected) SelectedNode = linkNode;
                    }
                    if (group.Expanded) groupNode.Expand();
                }
            }
            finally
            {
                EndUpdate();
                rebuilding = false;
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            NavBarGroup group = e.Node.Tag as NavBarGroup;
            if (group != null && !rebuilding) group.SetExpanded(true);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            NavBarGroup group = e.Node.Tag as NavBarGroup;
            if (group != null && !rebuilding) group.SetExpanded(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeNode node = GetNodeAt(e.Location);
            NavBarItemLink link = node == null ? null : node.Tag as NavBarItemLink;
            if (link == null || e.Button != MouseButtons.Left) return;
            SelectedNode = node;
            link.Item.RaiseLinkPressed(link);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            NavBarItemLink link = e.Node.Tag as NavBarItemLink;
            if (link != null && e.Button == MouseButtons.Left) LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
        }
    }
}
