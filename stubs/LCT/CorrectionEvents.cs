// Stand-in for the LED controller's protocol library (LCT3Lib): the delegates and event data of
// ICorrection's events, with the members the callers read. Not the maker's code.
using System;
using Nova.LCT.CorrectionProtocol;

namespace LCT3Lib
{
    public delegate void UpLoadCoefficientsEventHandler(object sender, UpLoadCoefficientEventArgs e);
    public delegate void WriteCoefficientsEventHandler(object sender, WriteCoefficientsEventArgs e);
    public delegate void NotifyRectAverCoefsEventHandler(object sender, NotifyRectAverCoefsEventArgs e);
    public delegate void NotifySpecifyModuleFlashResExEventHandler(object sender, NotifySpecifyModuleFlashResExEventArgs e);
    public delegate void NotifySpecifyModuleFlashResEventHandler(object sender, NotifySpecifyModuleFlashResEventArgs e);
    public delegate void OperationFileEventHandler(object sender, OperationFileEventArgs e);
    public delegate void NotifyCustomBmpSettedEventHandler(object sender, NotifyCustomBmpSettedEventArgs e);

    public class UpLoadCoefficientEventArgs : EventArgs
    {
        public UpLoadCoefficientEventArgs(NetFreamResults results)
        {
            Results = results;
        }
        public NetFreamResults Results { get; private set; }
    }

    public class WriteCoefficientsEventArgs : EventArgs
    {
    }

    public class NotifyRectAverCoefsEventArgs : EventArgs
    {
        public NotifyRectAverCoefsEventArgs(NetFreamResults netResult, float[] averCoefs)
        {
            NetResult = netResult;
            AverCoefs = averCoefs;
        }
        public NetFreamResults NetResult { get; private set; }
        /// <summary>The nine averages, in the coefficients' own scale.</summary>
        public float[] AverCoefs { get; private set; }
    }

    public class ModuleFlashResParams
    {
        public ModuleFlashOperationRes Result { get; set; }
    }

    public class ModuleFlashResExParams
    {
        public bool IsAllOK { get; set; }
    }

    public class NotifySpecifyModuleFlashResEventArgs : EventArgs
    {
        public NotifySpecifyModuleFlashResEventArgs(ModuleFlashResParams notifyParams)
        {
            NotifyParams = notifyParams;
        }
        public ModuleFlashResParams NotifyParams { get; private set; }
    }

    public class NotifySpecifyModuleFlashResExEventArgs : EventArgs
    {
        public NotifySpecifyModuleFlashResExEventArgs(ModuleFlashResExParams notifyParams)
        {
            NotifyParams = notifyParams;
        }
        public ModuleFlashResExParams NotifyParams { get; private set; }
    }

    public class OperationFileEventArgs : EventArgs
    {
        public OperationFileEventArgs(NetFreamResults results)
        {
            Results = results;
        }
        public NetFreamResults Results { get; private set; }
    }

    public class NotifyCustomBmpSettedEventArgs : EventArgs
    {
        public NotifyCustomBmpSettedEventArgs(NetFreamResults netResult)
        {
            NetResult = netResult;
        }
        public NetFreamResults NetResult { get; private set; }
    }
}
