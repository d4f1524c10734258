/*
 * Turns one ChoiceModel into a five-column ListView row: iteration, timestamp text, log-likelihood
 * and largest step magnitude (both rounded to the model's RoundingDigits), then method name.
 */
using System;
using System.Windows.Forms;

class MeasurementRow
{
    protected ChoiceModel reading;

    public MeasurementRow(ChoiceModel model)
    {
        reading = model;
    }

    public void AddToListView(ListView listView)
    {
        ListViewItem item = new ListViewItem(new string[] { this.Number.ToString(), this.Name, Value, this.Total, this.Unit});
        // The model itself rides in Tag, so code handling a selected row can get the object back,
        // not just its strings.
        item.Tag = reading;
        listView.Items.Insert(listView.Items.Count, item);
    }

    public int Number {
        get
        {
            return reading.Iteration;
        }
    }

    public string Name {
        get
        {
            return reading.TimestampText;
        }
    }

    public string Value {
        get
        {
            double value = reading.LogLikelihood;
            // RoundingDigits must be 0 to 15 or Math.Round throws; with 2, -123.4567 becomes
            // -123.46.
            value = Math.Round(value, reading.RoundingDigits);
            return value.ToString();
        }
    }

    public string Total
    {
        get
        {
            double value = reading.MaxStepMagnitude();
            value = Math.Round(value, reading.RoundingDigits);
            return value.ToString();
        }
    }

    public string Unit
    {
        get
        {
            return reading.MethodName;
        }
    }
}
