/*
 * Tests drive a StepDispatcher through AddStep, StartDispatch, StopDispatch and getStepCount, with
 * each StepProcedure receiving its StepInfo as sender. They check that queued steps run in queue
 * order and that StopDispatch halts later steps and empties the queue. They also hook Trace output
 * to queue and start a step from another thread just as the worker's run ends, and check that this
 * step still runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Nova.Correct.Application;
using Xunit;

public class StepDispatcherTests
{
    [Fact]
    public void QueuedStepsRunInOrder()
    {
        StepDispatcher dispatcher = new StepDispatcher();
        List<object> ran = new List<object>();
        // Set by the third step, so the test waits on completion rather than a fixed delay.
        ManualResetEvent last = new ManualResetEvent(false);
        foreach (string name in new[] { "a", "b", "c" })
        {
            dispatcher.AddStep(new StepInfo { StepValue = name, StepProcedure = (s, e) => { ran.Add(((StepInfo)s).StepValue); if (ran.Count == 3) last.Set(); } });
        }
        dispatcher.StartDispatch();
        // The five-second timeout stops a hung dispatcher from blocking the suite forever.
        Assert.True(last.WaitOne(5000));
        Assert.Equal(new object[] { "a", "b", "c" }, ran);
    }

    [Fact]
    public void StopDispatchEndsTheRun()
    {
        StepDispatcher dispatcher = new StepDispatcher();
        int ran = 0;
        for (int i = 0; i < 20; i++)
        {
            // Each step sleeps 50 ms, so twenty steps take about a second, which leaves time to
            // stop mid-run.
            dispatcher.AddStep(new StepInfo { StepValue = i, StepProcedure = (s, e) => { Interlocked.Increment(ref ran); Thread.Sleep(50); } });
        }
        dispatcher.StartDispatch();
        while (ran == 0) Thread.Sleep(5);
        // Called only after the first step has begun, so the stop lands during a run.
        dispatcher.StopDispatch();
        int atStop = ran;
        // 300 ms spans several 50 ms steps, so an unchanged count shows no step started after the
        // stop.
        Thread.Sleep(300);
        Assert.Equal(atStop, ran);
        Assert.True(ran < 20);
        Assert.Equal(0, dispatcher.getStepCount());
    }

    /// <summary>
    /// At the worker's "步骤完成" trace, as its run ends, another thread adds a step and starts the
    /// dispatcher; the listener waits for it at most 500 ms.
    /// </summary>
    private class AtRunEnd : TraceListener
    {
        public Thread Worker;
        public ThreadStart AddAndStart;

        public override bool IsThreadSafe
        {
            get { return true; }
        }

        public override void Write(string message)
        {
        }

        public override void WriteLine(string message)
        {
            if (Thread.CurrentThread == Worker && message.EndsWith("步骤完成。。。。"))
            {
                // Cleared first so the hook fires at most once, even if the worker traces again.
                Worker = null;
                Thread other = new Thread(AddAndStart);
                other.Start();
                other.Join(500);
            }
        }
    }

    [Fact]
    public void StepQueuedAndStartedAsTheRunEndsRuns()
    {
        StepDispatcher dispatcher = new StepDispatcher();
        ManualResetEvent lateRan = new ManualResetEvent(false);
        AtRunEnd atRunEnd = new AtRunEnd();
        atRunEnd.AddAndStart = () =>
        {
            dispatcher.AddStep(new StepInfo { StepValue = "late", StepProcedure = (s, e) => lateRan.Set() });
            dispatcher.StartDispatch();
        };
        // The first step records its own thread, arming the listener for that worker's end-of-run
        // trace.
        dispatcher.AddStep(new StepInfo { StepValue = "first", StepProcedure = (s, e) => atRunEnd.Worker = Thread.CurrentThread });
        // Without the global lock, the other thread's own traces do not wait for this listener.
        Trace.UseGlobalLock = false;
        Trace.Listeners.Add(atRunEnd);
        try
        {
            dispatcher.StartDispatch();
            Assert.True(lateRan.WaitOne(5000));
        }
        finally
        {
            Trace.Listeners.Remove(atRunEnd);
            // Restores the default of true so later tests trace under the global lock again.
            Trace.UseGlobalLock = true;
        }
    }
}
