/*
 * Holds an index, a step size and an active flag as plain read-write values, all three set
 * together by the constructor, with no checks or limits on any of them.
 */
using System;

public class ProcessingOptions
{
    int index;
    public int Index
    {
        get { return this.index; }
        set { this.index = value; }
    }

    int step;
    public int Step
    {
        get { return this.step; }
        set { this.step = value; }
    }


    bool isActive;
    public bool IsActive
    {
        get { return this.isActive; }
        set { this.isActive = value; }
    }

    public ProcessingOptions(int index, int step, bool isActive)
    {
        this.Index = index;
        this.Step = step;
        this.IsActive = isActive;
    }
}
