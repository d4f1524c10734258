// Stand-in for the DevExpress WinForms tab control (DevExpress.XtraTab): a TabControl whose pages
// can be hidden (PageVisible = false takes the page out of the control, true puts it back) and
// which raises SelectedPageChanged. Written from the callers in src/ only.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage current, pending;

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value == null || TabPages.Contains(value)) SelectedTab = value;
                else pending = value; // the designer selects the page before adding the pages
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage previous = current;
            current = SelectedTabPage;
            if (current != previous) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }

        public void BeginInit() { }

        /// <summary>Pages hidden before they were added leave the control now.</summary>
        public void EndInit()
        {
            TabPage[] pages = new TabPage[TabPages.Count];
            ((System.Collections.ICollection)TabPages).CopyTo(pages, 0);
            foreach (TabPage page in pages)
            {
                XtraTabPage xtraPage = page as XtraTabPage;
                if (xtraPage != null && !xtraPage.PageVisible) xtraPage.Hide(this);
            }
            if (pending != null && TabPages.Contains(pending)) SelectedTab = pending;
            pending = null;
            current = SelectedTabPage;
        }
    }

    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;
        private TabControl owner;
        private int index;

        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (value == pageVisible) return;
                pageVisible = value;
                TabControl tabs = Parent as TabControl;
                if (!value && tabs != null) Hide(tabs);
                else if (value && owner != null && Parent == null)
                {
                    owner.TabPages.Insert(Math.Min(index, owner.TabPages.Count), this);
                }
            }
        }

        internal void Hide(TabControl tabs)
        {
            owner = tabs;
            index = tabs.TabPages.IndexOf(this);
            tabs.TabPages.Remove(this);
        }
    }
}
