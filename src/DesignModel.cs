/*
 * Runs the steps added through a on one background thread, one after another, and hands each
 * step's CreateState result to the next step as its StartState. Start resets the shared flags and
 * launches the worker, which runs d; d ends the run through exactly one of RaiseCompleted,
 * RaiseStopped or j, each of which sets idleFlag before raising its event. stopRequested,
 * finishedFlag and idleFlag are guarded by stateLock, while pauseRequested is guarded by
 * pauseLock. A step blocks only when it calls SuspendThread, and Resume wakes it. Steps report
 * back through the forwarding methods below, which re-raise the matching event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

//Runs a chain of optimizer steps on a background thread and forwards their events.
public class DesignModel
{
    /// <summary>
    /// Read and written only under stateLock; StartThread clears it for each new run.
    /// </summary>
    protected bool stopRequested;
    protected bool runningFlag;
    protected bool pauseRequested;
    /// <summary>
    /// Set by FinishSearch and cleared by StartThread; d checks it so that a stop followed by a
    /// finish is reported as Completed.
    /// </summary>
    protected bool finishedFlag;
    /// <summary>
    /// Replaced on each StartThread; SuspendThread never waits while it is null.
    /// </summary>
    public Thread worker;
    /// <summary>
    /// Position of the step d is running; reset to 0 at the start of every run.
    /// </summary>
    protected int itemIndex;

    public event NotifyHandler Starting;
    public event NotifyHandler Completed;
    public event NotifyHandler Failed;
    public event NotifyHandler Stopped;
    public event MessageHandler e;
    public event MessageHandler Warning;
    public event MessageHandler Notice;
    public event ProgressHandler h;
    public event ItemCompletedHandler ItemCompleted;
    public event ReportHandler ReportReady;
    public event StatusHandler StatusChanged;

    protected readonly object stateLock = new object();
    /// <summary>
    /// Starts true and is cleared by StartThread; d raises no end event while it is true.
    /// </summary>
    protected bool idleFlag = true;
    protected readonly object pauseLock = new object();
    /// <summary>
    /// Steps run in the order a added them.
    /// </summary>
    protected List<OptimizerBase> items = new List<OptimizerBase>();
    public int interval = 1;

    public DesignModel()
    {
        Initialize();
    }

    public void a(OptimizerBase item)
    {
        // Host is set before the step is stored, so the step's callbacks reach this model.
        item.Host = this;
        items.Add(item);
    }

    public OptimizerBase b(int index)
    {
        // Returns null only for an empty list; otherwise the index goes straight to the list
        // indexer, which throws for an index outside 0 to Count-1.
        if (items.Count >= 1)
            return items[index];
        return null;
    }

    protected virtual bool CanReportItems
    {
        get { return true; }
    }

    /// <summary>
    /// Called from the constructor, so an override runs before any derived constructor body has
    /// assigned that class's fields.
    /// </summary>
    protected virtual void Initialize()
    {
    }

    public void Start()
    {
        StartThread();
    }

    public virtual void Stop()
    {
        // Only raises the flag; it neither interrupts nor joins the worker.
        if (!StopRequested)
            MarkStopRequested();
    }

    public virtual void Pause()
    {
        // Only records the request; the worker blocks when it next calls SuspendThread.
        RequestPause();
    }

    public virtual void Resume()
    {
        // The request must be cleared before the pulse; otherwise the woken waiter would see
        // pauseRequested still true and wait again.
        ResetPause();
        ResumeThread();
    }

    public virtual bool CanContinue()
    {
        return true;
    }

    //Thread body: runs every step, handing the result of one step to the next.
    public void d()
    {
        try
        {
            // Null for the first step, so that step keeps whatever StartState it already has.
            Candidate previous = null;
            itemIndex = 0;
            while (itemIndex < items.Count)
            {
                if (itemIndex > 0)
                {
                    string description = items[itemIndex].Description;
                    RaiseMessage(string.Concat(StringTable.a(28434), description));
                }
                if (previous != null)
                    ((DesignNode)items[itemIndex]).StartState = previous;
                items[itemIndex].Run();
                // Taken after Run; for a DesignNode this is its dmf snapshot.
                previous = items[itemIndex].CreateState();
                itemIndex++;
            }
        }
        catch (EvaluationException)
        {
        }
        catch (InsufficientMemoryException)
        {
            // Each failure path sends a message, then calls j to mark the model idle and raise
            // Failed, and returns before the end-state check.
            RaiseMessage(StringTable.a(28529));
            j(StringTable.a(28496));
            return;
        }
        catch (ParseException ex)
        {
            RaiseMessage(ex.Detail);
            j(ex.Detail);
            return;
        }
        catch (Exception ex)
        {
            RaiseMessage(StringTable.a(28593));
            j(StringTable.a(27940));
            // Also passes the full exception text, stack trace included, to the error reporter.
            Ngene.Error.Report(ex.ToString());
            return;
        }

        // Reached after all steps finish or after an EvaluationException. Nothing is raised if the
        // model is already idle. A stop asked for through Stop ends as Stopped; steps that end on
        // their own, or a step that finished the search itself (FinishSearch), end as Completed.
        if (!IsIdle)
        {
            if (StopRequested && !finishedFlag)
            {
                RaiseStopped();
                return;
            }
            RaiseCompleted();
        }
    }

    public virtual void SetInterval(int value)
    {
        interval = value;
    }

    public void StartThread()
    {
        // Flags are reset before the thread exists, so the new worker never sees a stop or finish
        // left over from an earlier run.
        lock (stateLock)
        {
            stopRequested = false;
            finishedFlag = false;
            idleFlag = false;
        }
        lock (pauseLock)
        {
            pauseRequested = false;
        }
        worker = new Thread(new ThreadStart(d));
        worker.Name = StringTable.a(27957);
        worker.Priority = ThreadPriority.BelowNormal;
        // As a background thread it does not keep the process alive, and it runs below normal
        // priority.
        worker.IsBackground = true;
        worker.Start();
    }

    public void ResumeThread()
    {
        lock (pauseLock)
        {
            // Wakes every thread waiting in SuspendThread; each one re-checks pauseRequested.
            Monitor.PulseAll(pauseLock);
        }
    }

    public virtual void ResetPause()
    {
        lock (pauseLock)
        {
            pauseRequested = false;
        }
    }

    public void MarkStopRequested()
    {
        lock (stateLock)
        {
            stopRequested = true;
        }
    }

    /// <summary>
    /// Called by a step that ends the search itself after asking for a stop, so the run is reported
    /// as Completed rather than Stopped.
    /// </summary>
    public void FinishSearch()
    {
        lock (stateLock)
        {
            finishedFlag = true;
        }
    }

    public bool StopRequested
    {
        get
        {
            lock (stateLock)
            {
                return stopRequested;
            }
        }
    }

    public bool IsIdle
    {
        get
        {
            lock (stateLock)
            {
                return idleFlag;
            }
        }
    }

    public void RaiseCompleted()
    {
        lock (stateLock)
        {
            // idleFlag is set before the event is raised, so handlers already see IsIdle as true.
            idleFlag = true;
        }
        OnCompleted();
    }

    public void RaiseStopped()
    {
        lock (stateLock)
        {
            idleFlag = true;
        }
        OnStopped();
    }

    public void j(string message)
    {
        lock (stateLock)
        {
            idleFlag = true;
        }
        OnFailed(message);
    }

    public void RequestPause()
    {
        lock (pauseLock)
        {
            pauseRequested = true;
        }
    }

    /// <summary>
    /// Waits only while a pause is requested. Resume clears the request, then wakes the wait.
    /// </summary>
    public void SuspendThread()
    {
        lock (pauseLock)
        {
            // The loop re-checks after every wake, so a pulse while the request is still set does
            // not end the wait.
            while (pauseRequested && worker != null)
                Monitor.Wait(pauseLock);
        }
    }

    public bool IsPaused
    {
        get
        {
            lock (pauseLock)
            {
                return pauseRequested;
            }
        }
    }

    public void RaiseStarting()
    {
        if (Starting != null)
            Starting(this);
    }

    public void ClearStarting()
    {
        // Removes every Starting subscriber at once.
        Starting = null;
    }

    public void OnCompleted()
    {
        // Handlers run on the calling thread, which is the worker when the call comes from d.
        if (Completed != null)
            Completed(this);
    }

    public void OnFailed(string message)
    {
        // Failed handlers receive only the model, not the message text.
        if (Failed != null)
            Failed(this);
    }

    public void OnStopped()
    {
        if (Stopped != null)
            Stopped(this);
    }

    public void RaiseMessage(string text)
    {
        if (e != null)
            e(this, text);
    }

    public void RaiseMessageFrom(object sender, string text)
    {
        // As in the next four forwarders, the model is passed on as sender in place of the given
        // sender.
        if (e != null)
            e(this, text);
    }

    public void RaiseWarning(object sender, string text)
    {
        if (Warning != null)
            Warning(this, text);
    }

    public void RaiseNotice(object sender, string text)
    {
        if (Notice != null)
            Notice(this, text);
    }

    public void RaiseSummary(object sender, Dictionary<string, object> values)
    {
        if (h != null)
            h(this, values);
    }

    public virtual void OnMessage(object sender, string text)
    {
        // Unlike RaiseMessageFrom, this passes on the original sender.
        if (e != null)
            e(sender, text);
    }

    public virtual void OnItemCompleted(object sender, Candidate candidate)
    {
        // Raised only when there is a handler and CanReportItems allows it.
        if (ItemCompleted != null && CanReportItems)
            ItemCompleted(this, candidate);
    }

    public virtual void af(object sender, ChoiceModel model)
    {
        if (ReportReady != null)
            ReportReady(this, model);
    }

    public virtual void ag(object sender, string text)
    {
        if (StatusChanged != null)
            StatusChanged(this, text);
    }

    public virtual void ResetItems()
    {
        foreach (OptimizerBase item in items)
        {
            // For a DesignNode this also clears dmf and resets dmh.
            item.ResetCounter();
        }
    }
}
