/*
 * Named variable that records the levels it appears at, with duplicates dropped, and a parallel
 * list of positions. FindPosition maps a level to a position by list index.
 */
namespace Ngene
{
    using System;
    using System.Collections.Generic;

    public class Variable
    {
        public List<int> Indexes
        {
            get { return indexes; }
            set { indexes = value; }
        }

        public string Name { get { return name; } set { name = value; } }
        private List<int> indexes = new List<int>();
        private string name;
        public List<int> positions = new List<int>();

        public Variable()
        {
        }

        /// <summary>
        /// A repeated index is ignored.
        /// </summary>
        public void AddIndex(int index)
        {
            if (!indexes.Contains(index))
                indexes.Add(index);
        }
        public List<int> GetIndexes()
        {
            return indexes;
        }
        public void AddPosition(int position)
        {
            positions.Add(position);
        }
        /// <summary>
        /// Returns the position at the same list index as the first matching level, or -1 when the
        /// level is absent.
        /// </summary>
        internal int FindPosition(int index)
        {
            for (int i = 0; i < Indexes.Count; i++)
            {
                if (Indexes[i] == index)
                    return positions[i];
            }
            return -1;
        }
    }
}
