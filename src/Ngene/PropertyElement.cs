/*
 * Holds plain data records that do no validation. PropertyElement describes one named property
 * with an id, an order, a property id and its parent's id, plus a show flag whose public setter
 * raises ShowChanged. NamedDataTable pairs a name with a DataTable.
 */
using System.Data;

namespace Ngene
{
    public class PropertyElement
    {
        /// <summary>
        /// Stays -1 when built with a null parent or through the parameterless constructor.
        /// </summary>
        private int parentID = -1;
        private string property;
        private bool show;
        private int order;
        private int id;
        private string propertyID;

        public event ShowChangedEventHandler ShowChanged;
        public Accessor DataTable;
        protected DesignEditorForm formDesign;

        public PropertyElement()
        { }
        /// <summary>
        /// Copies the parent's ID at construction only, so a later change to the parent's ID is not
        /// seen here.
        /// </summary>
        public PropertyElement(string name, int id, PropertyElement parent, int orderToSet, string propID)
        {
            this.Property = name;
            this.ID = id;
            if (parent != null)
            {
                this.ParentID = parent.ID;
            }
            this.Order = orderToSet;
            this.PropertyID = propID;
        }
        /// <summary>
        /// Same as the five-argument overload, but also stores the Accessor.
        /// </summary>
        public PropertyElement(string name, int id, PropertyElement parent, int orderToSet, string propID, Accessor dataTable)
        {
            this.Property = name;
            this.ID = id;
            if (parent != null)
            {
                this.ParentID = parent.ID;
            }
            this.Order = orderToSet;
            this.PropertyID = propID;
            this.DataTable = dataTable;
        }
        public string Property
        {
            set { property = value; }
            get { return property; }

        }
        /// <summary>
        /// Setting raises ShowChanged with the new value and this element, even when the value is
        /// unchanged; nothing is raised when no handler is attached.
        /// </summary>
        public bool Show
        {
            set
            {
                show = value;
                if (ShowChanged != null)
                {
                    ShowChanged(show, this);
                }
            }
            get { return show; }

        }
        /// <summary>
        /// Changes the flag without raising ShowChanged, unlike the Show setter.
        /// </summary>
        public void SetShow(bool toSet)
        {
            this.show = toSet;
        }
        public int Order
        {
            set { order = value; }
            get { return order; }

        }
        public int ID
        {
            set { id = value; }
            get { return id; }

        }
        public int ParentID
        {
            set { parentID = value; }
            get { return parentID; }

        }
        public string PropertyID
        {
            set { propertyID = value; }
            get { return propertyID; }

        }
    }
}

/// <summary>
/// Both name and table start null until set.
/// </summary>
public class NamedDataTable{
    private string name;
    private DataTable table;
    public string Name
    {
        set { name = value; }
        get { return name; }

    }
    public DataTable Table
    {
        set { table = value; }
        get { return table; }

    }
    public NamedDataTable()
    {

    }
}
