using System;
using System.Collections.Generic;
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
        ManualResetEvent last = new ManualResetEvent(false);
        foreach (string name in new[] { "a", "b", "c" })
        {
            dispatcher.AddStep(new StepInfo { StepValue = name, StepProcedure = (s, e) => { ran.Add(((StepInfo)s).StepValue); if (ran.Count == 3) last.Set(); } });
        }
        dispatcher.StartDispatch();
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
            dispatcher.AddStep(new StepInfo { StepValue = i, StepProcedure = (s, e) => { Interlocked.Increment(ref ran); Thread.Sleep(50); } });
        }
        dispatcher.StartDispatch();
        while (ran == 0) Thread.Sleep(5);
        dispatcher.StopDispatch();
        int atStop = ran;
        Thread.Sleep(300);
        Assert.Equal(atStop, ran);
        Assert.True(ran < 20);
        Assert.Equal(0, dispatcher.getStepCount());
    }
}
