using System;
using System.Collections.Generic;

namespace Ngene
{
    /// <summary>
    /// One alternative of a design generator: its name, its attributes in script order, and its
    /// mark. Marked alternatives are the generic (unlabelled) ones: they may be swapped with each
    /// other, so the design checks them for identical and dominated pairs.
    /// </summary>
    public class Alternative
    {
        private string name = "";
        private bool marked;
        private List<Attribute> attributes = new List<Attribute>();

        public Alternative()
        {
        }

        /// <summary>Name of the alternative as written in the script (lower case).</summary>
        public string e
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>Marked in the script: a generic alternative.</summary>
        public bool g
        {
            get { return this.marked; }
            set { this.marked = value; }
        }

        /// <summary>The attributes of the alternative, in the order they were added.</summary>
        public List<Attribute> dnt
        {
            get { return this.attributes; }
        }

        /// <summary>Number of attributes.</summary>
        public int h
        {
            get { return this.attributes.Count; }
        }

        /// <summary>The attributes that vary in the design (all but the fixed ones).</summary>
        public List<Attribute> ConstrainedAttributes
        {
            get
            {
                var varying = new List<Attribute>();
                foreach (Attribute attribute in this.attributes)
                {
                    if (!attribute.IsFixed)
                    {
                        varying.Add(attribute);
                    }
                }
                return varying;
            }
        }

        /// <summary>A generic alternative with varying attributes: it takes part in the pair checks.</summary>
        public bool HasConstraints
        {
            get { return this.marked && this.ConstrainedAttributes.Count > 0; }
        }

        public void a(Attribute attribute)
        {
            this.attributes.Add(attribute);
        }

        /// <summary>The attribute with the given name (case ignored), or null.</summary>
        public Attribute d(string attributeName)
        {
            foreach (Attribute attribute in this.attributes)
            {
                if (string.Equals(attribute.Name, attributeName, StringComparison.OrdinalIgnoreCase))
                {
                    return attribute;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives this alternative, in design row row, the levels the reference alternative has in
        /// design row source (attributes matched by position).
        /// </summary>
        public void b(DesignMatrix matrix, Alternative reference, int source, int row)
        {
            int count = Math.Min(this.attributes.Count, reference.attributes.Count);
            for (int index = 0; index < count; index++)
            {
                double value = matrix.GetValue(source, reference.attributes[index].Locus);
                matrix.SetValue(value, row, this.attributes[index].Locus);
            }
        }
    }
}
