using Nova.Correct.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
namespace Nova.Correct.Application
{
   /// <summary>
   /// Runs queued steps one at a time on a single background thread and supports pause, resume and
   /// stop.
   /// </summary>
   public class StepDispatcher//步骤调度器
    {
        protected StepInfo _currentStep;//当前步骤
        protected List<StepInfo> _stepList = new List<StepInfo>();//步骤开始
        private object _listLockObj = new object();//列表对象
        protected Thread _stepThread;//线程任务
        private bool _isThreadRunning = false;
        private bool _isPause = false;//是否暂停
        public static int JOINTIME = 2000;//退出时间
        /// <summary>
        /// 设置步骤
        /// </summary>
        /// <param name="newStep"></param>
        public void AddStep(StepInfo newStep)
        {
            lock (_listLockObj)
            {
                _stepList.Add(newStep);
            }
        }
        /// <summary>
        /// 获取步骤的数量
        /// </summary>
        /// <returns></returns>
        public int getStepCount()
        {
            // Read without the lock, so the count may already be stale while the dispatch thread
            // removes steps.
            return _stepList.Count;
        }
        public void InsertStep(List<StepInfo> newStep)
        {
            lock (_listLockObj)
            {
                // The inserted steps go to the front of the queue and run before any that are
                // already waiting.
                _stepList.InsertRange(0, newStep);
            }
        }

        public void ClearAllSteps()
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher ClearAllSteps清除步骤调用");
            lock (_listLockObj)
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher 清除步骤");
                if (_stepList != null)
                {
                    _stepList.Clear();
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher 清除步骤完成");
            }
        }

        public  static string StrFileFloder = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "BriraRia-Screen" + "\\" + "CorrectFile");

        public void StartDispatch()
        {
            // Under the list lock, so the thread and its running flag are read either before the
            // end of a run, whose thread then runs the queued steps, or after it.
            lock (_listLockObj)
            {
                // A thread that has finished cannot be restarted, so a new one is created in that
                // case.
                if (_stepThread == null || _stepThread.ThreadState == ThreadState.Stopped)
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher-------new Thread(StepDispatch)");
                    _stepThread = new Thread(StepDispatch);
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher 线程启动");
                try
                {

                    // _isThreadRunning is set only once the thread body starts, so two quick calls
                    // could both reach Start on the same thread.
                    if (!_isThreadRunning)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher-------线程即将启动");
                        _stepThread.Start();
                    }

                    _isPause = false;
                }
                catch (Exception ex)
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ":StartDispatch\r\n" + ex.StackTrace);
                }
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StepDispatcher 线程启动完成");
        }
        public void StopDispatch()
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StopDispatch 停止调度开始");
            _isThreadRunning = false;
            // Waits up to JOINTIME milliseconds for the current step to finish and aborts the
            // thread after that. Pending steps are cleared only when a thread existed. The thread
            // is read once, since the thread ending its run clears the field.
            Thread stepThread = _stepThread;
            if (stepThread != null && stepThread.ThreadState != ThreadState.Stopped)
            {
                if (!stepThread.Join(JOINTIME))
                {
                    stepThread.Abort();
                }
                _stepThread = null;
                lock (_listLockObj)
                {
                    if (_stepList != null)
                    {
                        _stepList.Clear();
                    }
                }
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "StopDispatch 停止调度结束");
        }
        public void ReStart()
        {

            _isPause = false;
        }
        public void PauseDispatch()
        {
            _isPause = true;
        }

        /// <summary>
        /// 步骤的调度
        /// </summary>
        private void StepDispatch()
        {
            _isThreadRunning = true;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            // The loop ends as soon as the queue is empty, so steps added after that need another
            // StartDispatch.
            while (_stepList.Count > 0)
            {
                // While paused, the thread polls every 200 ms and never takes a step from the
                // queue; a stop ends the pause, and the check below ends the run.
                if (_isPause && _isThreadRunning)
                {
                    Thread.Sleep(200);

                    System.Windows.Forms.Application.DoEvents();
                    continue;
                }
                StepInfo curStep;
                lock (_listLockObj)
                {
                    _currentStep = _stepList[0];
                    curStep = _stepList[0];
                    _stepList.Remove(curStep);
                }
                // The stop check comes after the step has been removed, so a stopped dispatcher
                // drops that step without running it.
                if (!_isThreadRunning)//通讯被停掉，校正流程就自动终止
                {
                    _isThreadRunning = false;
                    return;
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "开始执行Step:" + curStep.StepValue.ToString());
                // The StepInfo itself is passed as the sender, so a step procedure can read its
                // own StepParamValue.
                curStep.StepProcedure(curStep, EventArgs.Empty);//执行调度
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "完成执行Step:" + curStep.StepValue.ToString());
            }
            // The queue is read again under the lock: a step added after the loop found it
            // empty, before StartDispatch could start a thread, runs on a new thread.
            lock (_listLockObj)
            {
                if (_stepList.Count > 0)
                {
                    _stepThread = new Thread(StepDispatch);
                    _stepThread.Start();
                    return;
                }
                _stepThread = null;
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "步骤完成。。。。");
                _isThreadRunning = false;
            }
        }
    }
}
