/*
 * Supplies the random values that Bayesian priors draw from, through two Sampler implementations.
 * FileBackedSampleSource uses System.Random seeded with Precision and, for type 2, also a list of
 * numbers read from a text file. SampleBuffer loads prerecorded numbers from a text or binary file
 * into parallel channels. It hands them out in runs of MaxValue, one channel per call, wrapping
 * around within each channel. BufferedSampleSource selects the binary layout through overridden
 * properties. Each Prepare walks the priors and sets Built after a full pass, so later calls
 * return true at once.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Globalization;
using Ngene;

//base class for any RNGs we use to calculate the probabilities.
class FileBackedSampleSource : Sampler
{
    /// <summary>
    /// Created on first use by Prepare or PrepareRelative. Because it is seeded with Precision, the
    /// same Precision repeats the same sequence.
    /// </summary>
    protected Random random;
    protected List<double> values = new List<double>();

    public FileBackedSampleSource(int type) : base(type)
    {
        // Only type 2 loads the file, which holds one invariant-culture number per line. Any parse
        // or file error is passed to Error.Report and then thrown as ConfigurationException, so
        // construction fails instead of keeping a partial list.
        if (type == 2)
        {
            bool ioError = false;
            try
            {
                string sharedData = Application.StartupPath;
                using (StreamReader randomNumFile = new StreamReader(sharedData +
                    Path.DirectorySeparatorChar + StringTable.a(53345) +
                    Path.DirectorySeparatorChar + StringTable.a(37121)))
                {
                    string line;
                    while ((line = randomNumFile.ReadLine()) != null)
                    {
                        double value = Convert.ToDouble(line, CultureInfo.InvariantCulture);
                        this.values.Add(value);
                    }
                    randomNumFile.Close();
                }
            }
            catch (FormatException) { ioError = true; }
            catch (OverflowException) { ioError = true; }
            catch (UnauthorizedAccessException) { ioError = true; }
            catch (ArgumentException) { ioError = true; }
            catch (DirectoryNotFoundException) { ioError = true; }
            catch (PathTooLongException) { ioError = true; }
            catch (IOException) { ioError = true; }
            catch (System.Security.SecurityException) { ioError = true; }
            catch (NotSupportedException) { ioError = true; }
            catch (ObjectDisposedException) { ioError = true; }
            if (ioError) { Error.Report(StringTable.a(37231)); throw new ConfigurationException(StringTable.a(37231)); }
        }
    }

    public override string Description
    {
        get { return StringTable.a(37367); }
    }

    protected virtual int Dimensions
    {
        get { return 1; }
    }

    /// <summary>
    /// Draws every Bayesian prior not yet prepared: first the spec's own priors, passing MaxValue,
    /// then the prior behind each item of every item set, passing Budget. IsPrepared stops a prior
    /// shared by several items, or left from an interrupted pass, from being drawn twice. A failed
    /// draw or an optimizer stop returns false with Built still false, so the next call resumes
    /// with the remaining priors.
    /// </summary>
    public override bool Prepare(DesignSpec spec, OptimizerBase optimizer, MessageHandler config)
    {
        if (!this.Built) //if it hasn't been done yet
        {
            if (this.random == null)
            {
                this.random = new Random(this.Precision);
            }
            foreach (Prior p in spec.Priors) 
            {
                if (!p.IsPrepared && p.IsBayesian)
                {
                    if (!p.DrawRandom(this.random, this.MaxValue, config)) return false;
                    p.IsPrepared = true;
                }
                if (optimizer != null && optimizer.ShouldStop()) return false;
            }
            foreach (ItemSet c in spec.ItemSets) 
            {
                foreach (NodeBase u in c.Items)
                {
                    Prior p = u.Source;
                    if (!p.IsPrepared && p.IsBayesian)
                    {
                        if (!p.DrawRandom(this.random, this.Budget, config)) return false;
                        p.IsPrepared = true;
                    }
                    if (optimizer != null && optimizer.ShouldStop()) return false;
                }
            }
            this.Built = true;
        }
        return true;
    }

    /// <summary>
    /// Initializes only TabulatedPrior instances, using the reference's MaxValue and ValueCount, or
    /// 1 and 1 when there is no reference. An optimizer stop returns false and leaves Built false.
    /// </summary>
    public override bool PrepareRelative(DesignSpec spec, Sampler reference, OptimizerBase optimizer)
    {
        if (!this.Built) //if it hasn't been done yet
        {
            if (this.random == null)
            {
                this.random = new Random(this.Precision);
            }
            foreach (Prior p in spec.Priors)
            {
                TabulatedPrior p2 = p as TabulatedPrior;
                if (p2 != null)
                {
                    if (reference == null) p2.Initialize(this.random, this.Budget, 1, 1, null);
                    else p2.Initialize(this.random, this.Budget, reference.MaxValue, reference.ValueCount, null);
                }
                if (optimizer != null && optimizer.ShouldStop()) return false;
            }
            this.Built = true;
        }
        return true;
    }

    public override List<double> GenerateValues()
    {
        // While Built is false, each call reseeds from Precision, so repeated calls return the
        // same values. Once Built is set, the shared generator keeps advancing.
        if (!this.Built) this.random = new Random(this.Precision);
        List<double> rez = new List<double>();
        // With Depth 2, MaxValue values are picked from the loaded list by uniform random index,
        // so repeats are possible. Otherwise they are uniform doubles in [0, 1).
        if (this.Depth == 2)
        {
            int num = values.Count;
            for (int i = 0; i < this.MaxValue; i++)
            {
                int ind = random.Next(0, num);
                rez.Add(values[ind]);
            }
        }
        else
        {
            for (int j = 0; j < this.MaxValue; j++) rez.Add(this.random.NextDouble());
        }
        return rez;
    }
}

/// <summary>
/// SampleBuffer set up for 20 binary channels of 65000 values each. The base constructor reads
/// these overridden properties while it runs, so changing them here changes what gets loaded. With
/// BinaryMode, the file opened is the one FileName returns for non-text mode.
/// </summary>
class BufferedSampleSource : SampleBuffer
{

    public BufferedSampleSource(int type, List<ParseMessage> messages) : base(type, messages)
    {
    }

    protected override int ChannelCount
    {
        get { return 20; }
    }

    protected override int RowCount
    {
        get { return 65000; }
    }

    protected override string FileName
    {
        get
        {
            if (this.Mode == SampleBuffer.TextMode) return StringTable.a(37323);
            return StringTable.a(37313);
        }
    }

    protected virtual int Order
    {
        get { return 3; }
    }

    public override string Description
    {
        get { return StringTable.a(24293);}
    }

    protected override int Mode
    {
        get { return SampleBuffer.BinaryMode; }
    }
}

//this class is used for prerecorded random numbers
public class SampleBuffer : Sampler
{
    /// <summary>
    /// Holds one list per channel. GenerateValues reads one channel per call, and DiscardConsumed
    /// trims values from the front.
    /// </summary>
    public List<List<double>> Channels = new List<List<double>>();
    protected List<int> Consumed = new List<int>();
    /// <summary>
    /// Channel used by the next GenerateValues call; it advances by one per call and wraps to 0.
    /// </summary>
    public int ReadIndex;
    /// <summary>
    /// Per-channel read position, advanced and wrapped by GenerateValues.
    /// </summary>
    protected List<int> Offsets = new List<int>();
    protected int Offset;

    protected virtual int InitialOffset
    {
        get { return 0; }
    }

    /// <summary>
    /// Allocates ChannelCount empty channels, then fills them according to Mode. Text mode reads
    /// every line first and parses afterwards with ParseRow, so a ConfigurationException from a bad
    /// number is not caught here. Binary mode reads RowCount rows of ChannelCount doubles, row by
    /// row, so value r of channel c sits at position r * ChannelCount + c in the file.
    /// </summary>
    public SampleBuffer(int type, List<ParseMessage> messages) : base(type)
    {
        this.Channels = new List<List<double>>();
        this.Consumed = new List<int>();
        this.Offsets = new List<int>();
        int rows = this.RowCount, cols = this.ChannelCount;
        int x;
        for (x = 0; x < cols; x++) this.Channels.Add(new List<double>());
        if (this.Mode == SampleBuffer.TextMode)
        {
            List<string> randomNumbers = new List<string>();
            bool ioError = false;
            try
            {
                string sharedData = Application.StartupPath;
                using (StreamReader randomNumFile = new StreamReader(sharedData +
                    Path.DirectorySeparatorChar + StringTable.a(53345) +
                    Path.DirectorySeparatorChar + this.FileName))
                {
                    string line;
                    while ((line = randomNumFile.ReadLine()) != null)
                    {
                        randomNumbers.Add(line);
                    }
                    randomNumFile.Close();
                }
            }
            catch (FormatException) { ioError = true; }
            catch (OverflowException) { ioError = true; }
            catch (UnauthorizedAccessException) { ioError = true; }
            catch (ArgumentException) { ioError = true; }
            catch (DirectoryNotFoundException) { ioError = true; }
            catch (PathTooLongException) { ioError = true; }
            catch (IOException) { ioError = true; }
            catch (System.Security.SecurityException) { ioError = true; }
            catch (NotSupportedException) { ioError = true; }
            catch (ObjectDisposedException) { ioError = true; }
            // The Error message is added to the caller's list before ParseException is thrown, so
            // the cause stays recorded even though construction fails.
            if (ioError)
            {
                string err = StringTable.a(37335) + this.FileName + StringTable.a(26256);
                messages.Add(new ParseMessage(ParseMessage.Error, err));
                throw new ParseException(err);
            }
            foreach (string line in randomNumbers)
            {
                this.ParseRow(line);
            }

        }
        else if (this.Mode == SampleBuffer.BinaryMode)
        {
            bool ioError = false;
            try
            {
                string sharedData = Application.StartupPath;
                FileStream inStream = File.OpenRead(sharedData +
                    Path.DirectorySeparatorChar + StringTable.a(53345) +
                    Path.DirectorySeparatorChar + this.FileName);
                BinaryReader binReader = new BinaryReader(inStream);
                // With the default sizes, the file must hold 65000 × 20 doubles, which is
                // 10,400,000 bytes. A shorter file raises EndOfStreamException, an IOException,
                // and takes the error path. Bytes past that count are never read.
                for (int i = 0; i < rows; i++)
                {
                    for (int cl = 0; cl < cols; cl++)
                        this.Channels[cl].Add(binReader.ReadDouble());
                }
               
                binReader.Close();
                inStream.Close();
            }
            catch (FormatException) { ioError = true; }
            catch (OverflowException) { ioError = true; }
            catch (UnauthorizedAccessException) { ioError = true; }
            catch (ArgumentException) { ioError = true; }
            catch (DirectoryNotFoundException) { ioError = true; }
            catch (PathTooLongException) { ioError = true; }
            catch (IOException) { ioError = true; }
            catch (System.Security.SecurityException) { ioError = true; }
            catch (NotSupportedException) { ioError = true; }
            catch (ObjectDisposedException) { ioError = true; }
            if (ioError)
            {
                string err = StringTable.a(37335) + this.FileName + StringTable.a(26256);
                messages.Add(new ParseMessage(ParseMessage.Error, err));
                throw new ParseException(err);
            }
        }
        //initialise indexes into the random numbers
        for (int i = 0; i < cols; i++)
        {
            this.Consumed.Add(10);
            this.Offsets.Add(this.InitialOffset);
        }
    }

    public SampleBuffer()
    {
    }

    /// <summary>
    /// Reverses the characters by swapping from both ends toward the middle, using three XORs per
    /// swap instead of a temporary. For example, "abc" becomes "cba", and the middle character of
    /// an odd-length string stays in place.
    /// </summary>
    public string Reverse(string text)
    {
        char[] charArray = text.ToCharArray();
        for (int i = text.Length - 1, j = 0; j < i; j++, i--)
        {
            charArray[j] ^= charArray[i];
            charArray[i] ^= charArray[j];
            charArray[j] ^= charArray[i];
        }
        return new string(charArray);
    }


    /// <summary>
    /// RowCount bounds only binary reads; text mode takes as many rows as the file holds.
    /// </summary>
    protected virtual int ChannelCount
    {
        get { return 20; }
    }

    protected virtual int RowCount
    {
        get { return 65000; }
    }

    protected virtual string FileName
    {
        get { return ""; }
    }

    protected virtual int Mode
    {
        get { return SampleBuffer.TextMode; }
    }

    /// <summary>
    /// For each of at most ChannelCount channels, removes counts[i] values from the front of
    /// channel i and records that count in Consumed. A count at or beyond the channel's length is
    /// cut to length - 100, leaving the last 100 values: with 500 values and a count of 600, 400
    /// are removed.
    /// </summary>
    public virtual void DiscardConsumed(List<int> counts)
    {
        int num = counts.Count;
        if (num > this.ChannelCount) num = this.ChannelCount;
        
        for (int i = 0; i < num; i++)
        {
            int offset = counts[i];
            if (offset >= this.Channels[i].Count) offset = this.Channels[i].Count - 100;
            this.Consumed[i] = offset;
            this.Channels[i].RemoveRange(0, offset);
        }
    }

    /// <summary>
    /// Splits the line at commas and appends value i to channel i, parsed in invariant culture. A
    /// value that is not a number, or that overflows a double, throws ConfigurationException.
    /// </summary>
    protected void ParseRow(string line)
    {
        int cl = 0;
        string[] numbers = line.Split(new char[]{','});
        int num = this.ChannelCount;
        foreach (string st in numbers)
        {
            try
            {
                double value = Convert.ToDouble(st, CultureInfo.InvariantCulture);
                this.Channels[cl].Add(value);
            }
            catch (System.FormatException) { throw new ConfigurationException(StringTable.a(36944)); }
            catch (System.OverflowException) { throw new ConfigurationException(StringTable.a(36944)); }
            cl++;
            if (cl > num)
                throw new ConfigurationException(StringTable.a(37022));
        }
    }

    /// <summary>
    /// Uses the same two-pass walk as FileBackedSampleSource.Prepare, but each prior draws from
    /// this buffer through DrawFrom. Only the spec's own priors get DrawCount set to UpperLimit.
    /// </summary>
    public override bool Prepare(DesignSpec spec, OptimizerBase optimizer, MessageHandler config)
    {
        if (!this.Built) //if it hasn't been done yet
        {
            foreach (Prior p in spec.Priors)
            {
                if (!p.IsPrepared && p.IsBayesian)
                {
                    if (!p.DrawFrom(this, config)) return false;
                    p.DrawCount = spec.Options.UpperLimit;
                    p.IsPrepared = true;
                }
                if (optimizer != null && optimizer.ShouldStop()) return false;
            }
            foreach (ItemSet c in spec.ItemSets)
            {
                foreach (NodeBase u in c.Items)
                {
                    Prior p = u.Source;
                    if (!p.IsPrepared && p.IsBayesian)
                    {
                        if (!p.DrawFrom(this, config)) return false;
                        p.IsPrepared = true;
                    }
                    if (optimizer != null && optimizer.ShouldStop()) return false;
                }
            }
            this.Built = true;
        }
        return true;
    }

    /// <summary>
    /// Returns MaxValue consecutive values from the current channel, starting at its offset and
    /// wrapping to the channel's start when the end is reached. It then stores the new offset and
    /// moves ReadIndex on. For example, with 10 values, offset 8 and MaxValue 5, it copies
    /// positions 8 and 9, wraps, copies 0 to 2 and leaves the offset at 3.
    /// </summary>
    public override List<double> GenerateValues()
    {
        List<double> list = this.Channels[this.ReadIndex];
        int index = this.Offsets[this.ReadIndex];
        int num = this.MaxValue;
        List<double> rez = new List<double>();
        bool flag = true;
        while (flag)
        {
            if (index + num <= list.Count)
            {
                rez.InsertRange(rez.Count, list.GetRange(index, num));
                index += num;
                flag = false;
            }
            else
            {
                int num2 = list.Count - index;
                rez.InsertRange(rez.Count, list.GetRange(index, num2));
                index = 0;
                num -= num2;
            }
        }
        this.Offsets[this.ReadIndex] = index;
        this.ReadIndex++;
        if (this.ReadIndex >= this.ChannelCount) this.ReadIndex = 0;
        return rez;
    }

    /// <summary>
    /// Fills only TabulatedPrior instances from this buffer with MaxValue, plus the reference's
    /// MaxValue and ValueCount, or 1 and 1 when there is no reference.
    /// </summary>
    public override bool PrepareRelative(DesignSpec spec, Sampler reference, OptimizerBase optimizer)
    {
        if (!this.Built) //if it hasn't been done yet
        {
            foreach (Prior p in spec.Priors)
            {
                TabulatedPrior p2 = p as TabulatedPrior;
                if (p2 != null)
                {
                    if (reference == null) p2.Fill(this, this.MaxValue, 1, 1, null);
                    else p2.Fill(this, this.MaxValue, reference.MaxValue, reference.ValueCount, null);
                }
                if (optimizer != null && optimizer.ShouldStop()) return false;
            }
            this.Built = true;
        }
        return true;
    }

    //a round of calibration may use more random numbers than designs. 
    //this should clear the ones in the first design
    public void Reset(int start)
    {
        // Start also becomes every channel's Consumed count and read offset, so the next values
        // come from position start in each channel. ReadIndex is left unchanged.
        this.Index = start;
        int cols = this.ChannelCount;
        this.Consumed.Clear(); this.Offsets.Clear();
        for (int i = 0; i < cols; i++) { this.Consumed.Add(start); this.Offsets.Add(start); }
    }

    /// <summary>
    /// Mode values: 1 selects the binary reader and 2 the line-by-line text reader in the
    /// constructor. Any other Mode loads nothing and leaves the channels empty.
    /// </summary>
    public static int BinaryMode = 1;
    public static int TextMode = 2;
}
