/*
 * Keeps text entries grouped by level, numbered from 1 to a count fixed at construction, with a
 * flag recording whether each level has any entry. CollectVariables turns each level's entries
 * into joined names and merges them into a shared list of Variable objects, recording each level
 * and this parameter's Position. Out-of-range levels raise ConfigurationException.
 */
namespace Ngene
{
    using System.Collections.Generic; using System.Configuration;

    public class Parameter
    {
        protected string label;
        protected string text;
        protected bool enabled;
        protected int precision;
        protected bool locked;
        protected bool hidden;
        private int levelCount;
        protected bool[] levelFlags;
        protected List<List<List<string>>> levelLists;
        private bool rounded;
        private double lowerBound;
        private double upperBound;
        private bool isSet;

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        public bool Rounded
        {
            get { return this.rounded ; }
            set { rounded = value; }
        }

        public int MinLevel
        {
            get { return this.minLevel; }
            set { minLevel = value; }
        }

        public int MaxLevel
        {
            get { return this.maxLevel; }
            set { maxLevel = value; }
        }

        public int Position
        {
            get { return this.position; }
            set { position = value; }
        }

        public double LowerBound
        {
            get { return this.lowerBound; }
            set { lowerBound = value; }
        }

        public double UpperBound
        {
            get { return this.upperBound; }
            set { upperBound = value; }
        }

        public bool IsSet
        {
            get { return this.isSet; }
            set { isSet = value; }
        }
        /// <summary>
        /// MinLevel, MaxLevel and Position start at -1 until set.
        /// </summary>
        private int minLevel=-1;
        private int maxLevel=-1;

        private int position = -1;

        /// <summary>
        /// Levels are 1-based outside this class but stored at index level−1; all flags start false
        /// and every level gets an empty entry list.
        /// </summary>
        public Parameter(int count)
        {
            levelCount = count;
            levelFlags = new bool[levelCount];
            levelLists = new List<List<List<string>>>();
            for (int index = 0; index < count; index++)
            {
                levelLists.Add(new List<List<string>>());
                levelFlags[index] = false;
            }
        }

        public void AddLevelEntry(int level, List<string> entry)
        {
            // Accepts only levels 1 through count; otherwise it throws. A valid call sets that
            // level's flag and appends the entry.
            if (level >= 1 && level <= levelCount)
            {
                levelFlags[level - 1] = true;
                levelLists[level - 1].Add(entry);
            }
            else throw new ConfigurationException(StringTable.a(38646));
        }

        public bool HasLevel(int level)
        {
            // Valid range is 1 through count, the same as AddLevelEntry.
            if (level >= 1 && level <= levelCount)
                return levelFlags[level - 1];
            else throw new ConfigurationException(StringTable.a(38176));
        }

        public List<List<string>> GetLevelEntries(int level)
        {
            if (level >= 1 && level <= levelCount)
                return levelLists[level - 1];
            else throw new ConfigurationException(StringTable.a(38176));
        }

        internal void CollectVariables(ref List<Ngene.Variable> variables, ModelSpec spec)
        {
            // spec.LevelIndex must not exceed the level count, or GetLevelEntries throws partway
            // through, after earlier names have already been merged.
            for (int level = 1; level <= spec.LevelIndex; level++)
            {
                foreach (List<string> parts in GetLevelEntries(level))
                {
                    string name = "";
                    bool first = true;
                    foreach (string part in parts)
                    {
                        // The first part is used as is, and each later part is prefixed with a
                        // StringTable separator: ["x","y"] becomes x, separator, y.
                        if (first)
                        {
                            name += part;
                            first = false;
                        }
                        else name = name + StringTable.a(23395) + part;
                    }
                    bool found = false;
                    // Every variable with a matching name gets the level and position. A new
                    // Variable is created only when none matches.
                    foreach (Variable variable in variables)
                    {
                        if (variable.Name == name)
                        {
                            variable.AddIndex(level);
                            variable.AddPosition(Position);
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        Variable created = new Variable();
                        created.Name = name;
                        created.AddIndex(level);
                        created.AddPosition(Position);
                        variables.Add(created);
                    }
                }
            }
        }
    }
}
