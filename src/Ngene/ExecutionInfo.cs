/*
 * Holds the details of one execution record (command text, time, syntax, comments, kind and a
 * Windows Forms control) plus two flags that drive a derived status string. The flags change only
 * through setSearchActive and setSearchPaused, and Running reads them fresh on each access, so it
 * always reflects the latest calls.
 */
using System.Windows.Forms;

namespace Ngene
{
    public class ExecutionInfo
    {
        public string Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
            }
        }

        public string Time
        {
            get
            {
                return this.time;
            }
            set
            {
                this.time = value;
            }
        }

        public string Syntax
        {
            get
            {
                return this.syntax;
            }
            set
            {
                // Leading and trailing whitespace is stripped on assignment, so the getter never
                // returns it; assigning null throws because Trim is called on the value.
                this.syntax = value.Trim();
            }
        }

        public string Comments
        {
            get
            {
                return this.comments;
            }
            set
            {
                this.comments = value;
            }
        }

        public ExecutionKind Execution
        {
            get
            {
                return this.execution;
            }
            set
            {
                this.execution = value;
            }
        }

        public Control ControlToUse
        {
            get
            {
                return this.controlToUse;
            }
            set
            {
                this.controlToUse = value;
            }
        }

        public string Running
        {
            get
            {
                // The paused flag matters only while active: active and paused gives one string,
                // active alone a second, and inactive a third even if paused is still true.
                if (this.searchActive)
                {
                    if (this.searchPaused)
                    {
                        return StringTable.a(54006);
                    }
                    return StringTable.a(53896);
                }
                else
                {
                    return StringTable.a(46579);
                }
            }
        }

        public void setSearchActive(bool isActive)
        {
            this.searchActive = isActive;
        }

        public void setSearchPaused(bool isPaused)
        {
            this.searchPaused = isPaused;
        }

        private string command;

        private string time;

        private string syntax;

        private string comments;

        private ExecutionKind execution;

        private Control controlToUse;

        /// <summary>
        /// Both flags start false, so a new instance reports the inactive string from Running.
        /// </summary>
        private bool searchActive = false;

        private bool searchPaused = false;
    }
}
