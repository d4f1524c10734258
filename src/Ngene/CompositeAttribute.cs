using System;
using System.Collections.Generic;
using System.Linq;


namespace Ngene
{
    #region composite attribute
    /// <summary>
    /// Composite attribute class.
    /// This class represents an attribute built from a list of attributes whose values are multiplied.
    /// Each attribute has its own weight settings.
    /// </summary>
    class CompositeAttribute : Attribute
    {
        /// <summary>
        /// list of attributes that need to be multiplied.
        /// </summary>
        List<Attribute> attributes = new List<Attribute>();
        
        /// <summary>
        /// The attribute names given in the attributes element.
        /// </summary>
        List<string> names = new List<string>();

        /// <summary>
        /// Prior spans belonging to this attribute
        /// </summary>
        List<PriorSpan> conditions = new List<PriorSpan>();
        
        /// <summary>
        /// For each attribute get the settings to compute parameter
        /// </summary>
        List<WeightEntry> efficiency_value_list = new List<WeightEntry>();

        /// <summary>
        /// Whether the attribute is negated
        /// </summary>
        bool negated;
        
        /// <summary>
        /// A composite attribute is always locked.
        /// </summary>
        public override bool IsLocked
        {
            // Always locked, whatever the children are.
            get { return true; }
        }        

        /// <summary>
        /// Get or set the attributes whose values are multiplied
        /// </summary>
        public List<Attribute> Children2
        {
            get { return attributes; }
            set { attributes = value; }
        }

        /// <summary>
        /// Get or set the attribute names
        /// </summary>
        public List<string> Names
        {
            get { return  names; }
            set { names = value; }
        }

        /// <summary>
        /// Get or set the prior spans
        /// </summary>
        public List<PriorSpan> Conditions
        {
            get { return conditions; }
            set { conditions = value; }
        }

        /// <summary>
        /// Get or set list
        /// </summary>
        public List<WeightEntry> Weights
        {
            get { return efficiency_value_list; }
            set { efficiency_value_list = value; }
        }

        /// <summary>
        /// Get or set whether the attribute is negated
        /// </summary>
        public bool Negated
        {
            get { return negated; }
            set { negated = value; }
        }

        /// <summary>
        ///  Get the attribute
        ///  given as list of z1_z2_...zn
        /// </summary>
        public override string Name
        {
            get
            {
                // The name joins each child's name with its weight label, in child order. Weights
                // is indexed by the child's position, so it must hold at least as many entries as
                // Children2 or this throws.
                var zs = "";
                bool first = true;
                int counter = 0;
                foreach (Attribute attr in Children2)
                {
                    if (first)
                    {
                        zs = zs + attr.Name + Weights[counter].Label;
                        first = false;
                    }
                    else
                        zs = zs + StringTable.a(19086) + attr.Name + Weights[counter].Label;
                    counter++;
                }
                return zs;
            }
        }

        /// <summary>
        ///  Get the attribute 
        ///  given as list of z1_z2_...zn
        /// </summary>
        public override string FullName
        {
            // Same layout as Name but built from each child's FullName; the same
            // one-weight-per-child rule applies.
            get
            {
                var zs = "";
                bool first = true;
                int counter = 0;
                foreach (Attribute attr in Children2)
                {
                    if (first)
                    {
                        zs = zs + attr.FullName + Weights[counter].Label;
                        first = false;
                    }
                    else
                        zs = zs + StringTable.a(19086) + attr.FullName + Weights[counter].Label;
                    counter++;
                }
                return zs;
            }
        }

        public CompositeAttribute()
        {
        }

        /// <summary>
        /// Add the string of attribute which needs to appear in the attribute list 
        /// or design spec
        /// </summary>
        /// <param name="s"></param>
        public void AddName(String s)
        {
            Names.Add(s);
        }
        
        /// <summary>
        /// Add the attribute to the list
        /// </summary>
        /// <param name="at"></param>
        public void AddChild(Attribute at, WeightEntry ef_settings)
        {
            // Child and weight are added together so that Weights[i] stays paired with
            // Children2[i].
            this.Children2.Add(at);
            this.Weights.Add(ef_settings);
        }

        /// <summary>
        /// Add the attributes whose names were given.
        /// </summary>
        /// <param name="attr_list"></param>
        public void MatchNames(List<Attribute> attr_list, List<ParseMessage> param_list)
        {
            foreach (string s in Names)
            {
                foreach (Attribute a in attr_list)
                {
                    if (a.Name.ToLower() == s.ToLower())
                    {
                        // MatchNames adds children without weights, so Weights falls out of step
                        // with Children2 unless entries are added to it separately. The first
                        // case-insensitive match wins; a name with no match adds nothing.
                        Children2.Add(a);
                        break;
                    }
                }


            }
        }

        /// <summary>
        /// Compute the attribute value as the product of the values of the attributes.
        /// </summary>
        /// <param name="design"></param>
        /// <param name="number_alternatives"></param>
        /// <param name="param"></param>
        /// <param name="current_piece"></param>
        /// <returns></returns>
        public override double Score(DesignMatrix design, 
            int number_alternatives, int param, int current_piece)
        {
            // Starts at 1 so that a composite with no children scores 1. Each child's score
            // multiplies in; for example, child scores 2 and 0.5 give 1.
            double f = 1;
            int I_counter = 0;

            foreach (Attribute att in Children2)
            {
                // With a weight, the child is scored through the three-argument overload using
                // that weight. Without one, it is scored with 1 and piece -1; the param and
                // current_piece passed to this method are not forwarded.
                if (Weights[I_counter].HasValue)
                    f *= att.Score(design, number_alternatives, Weights[I_counter].Value);
                else
                    f *= att.Score(design, number_alternatives, 1, -1);
                I_counter++;
            }

            return f;
        }
    }

    /// <summary>
    /// Weight settings for each attribute.
    /// </summary>
    struct WeightEntry
    {
        bool s;
        double d;
        string scd;

        /// <summary>
        /// Get or set whether a value is given
        /// </summary>
        public bool HasValue
        {
            get { return s; }
            set { s = value; }
        }

        /// <summary>
        /// Get or set parameter
        /// </summary>
        public double Value
        {
            get { return d; }
            set { d = value; }
        }
        /// <summary>
        /// Get or set parameter given as a string
        /// </summary>
        public string Label 
        {
            get { return scd; }
            set { scd = value; }
        }

        public WeightEntry(bool s, double d, string scd)
        {
            this.s = s;
            this.d = d;
            this.scd = scd;
        }
    }
    #endregion
}
