using System;
using System.Collections.Generic; using System.Configuration;


namespace Ngene
{
    /// <summary>
    /// Class for parameter(attribute) values.
    /// </summary>
    public class NodeBase
    {
        protected string name;
        /// <summary>
        /// -1 marks a node that has not yet been given an index.
        /// </summary>
        protected int index = -1;
        protected Prior source;

        private bool enabled = true;

        private bool isFixed;

        #region getters
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public Prior Source
        {
            get { return source; }
            set { source = value; }
        }

        public bool IsEnabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool IsFixed
        {
            get { return isFixed; }
            set { isFixed = value; }
        }

        #endregion

        public NodeBase()
        {
        }
        
        /// <summary>
        /// Get the value from the prior.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="count"></param>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        public double Resolve(int position, int count, Dictionary<int, int> dictionary)
        {
            if (Source != null)
            {
                // A position of -1 asks for the prior's single value (Value) instead of a value
                // picked by position, count and dictionary.
                if (position == -1)
                    return Source.Value;
                else
                    return Source.ValueAt(position, count, dictionary);
            }
            else
                throw new ConfigurationException(StringTable.a(19084));

        }

    }
}
