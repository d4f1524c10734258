/*
 * Appends a three-column ListView row holding the time in long time format, then a label and a
 * detail string, with no Tag set.
 */
using System;
using System.Windows.Forms;

class TimestampRow
{
    protected DateTime timestamp;
    protected string label;
    protected string detail;

    public TimestampRow(DateTime time, string labelText, string detailText)
    {
        timestamp = time;
        this.label = labelText;
        this.detail = detailText;
    }

    public void AddToListView(ListView listView)
    {
        // Only the time of day shows, so the date part of timestamp is dropped.
        ListViewItem item = new ListViewItem(new string[] { timestamp.ToLongTimeString(), this.label, this.detail });
        listView.Items.Insert(listView.Items.Count, item);
    }
}
