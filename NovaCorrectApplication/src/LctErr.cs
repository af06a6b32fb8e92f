/*
 * Translates three kinds of LCT reply status into numeric error codes, with one ConvertToErrType
 * overload per enum. Each overload starts from ErrType.ERR_NETERR and overwrites it only for the
 * members it lists, so any unlisted value falls back to that code. NetFreamResults maps into the
 * 1024 to 1041 range and ModuleFlashOperationRes into 2048 to 2053. ReplyPackageResult reuses two
 * of the NetFreamResults codes.
 */
using Nova.LCT.CorrectionProtocol;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 与Lct相关的错误类型操作类
    /// </summary>
    public class LctErr
    {
        /// <summary>
        /// LCT回复ReplyPackageResult转化为错误类型
        /// </summary>
        public static uint ConvertToErrType(ReplyPackageResult err)
        {
            uint lctErr = ErrType.ERR_NETERR;
            
            switch (err)
            {
                // These five results keep the ERR_NETERR start value, which is the same outcome as
                // the default branch.
                case ReplyPackageResult.CheckCodeError:
                case ReplyPackageResult.CommandCodeUnknown:
                case ReplyPackageResult.UartTimeout:
                case ReplyPackageResult.PackageMissed:
                case ReplyPackageResult.PackageLost:
                    lctErr = ErrType.ERR_NETERR;
                    break;
                    
                    
                // This reuses 1030, the code the NetFreamResults overload gives
                // ModuleJustConnected, so both reply types report that state alike.
                case ReplyPackageResult.ModuleJustConnected:
                    lctErr = 1030u;
                    break;
                    
                    
                // 1032 is also what the NetFreamResults overload returns for OverMaxColTime, so
                // the code alone does not show which of the two occurred.
                case ReplyPackageResult.Uploadfailed:
                    lctErr = 1032u;
                    break;

                // Every value without a case of its own returns ERR_NETERR unchanged.
                default:
                    break;
            }
            
            return lctErr;
        }

        /// <summary>
        /// LCT回复NetFreamResults转化为错误类型
        /// </summary>
        public static uint ConvertToErrType(NetFreamResults lctErr)
        {
            uint errType = ErrType.ERR_NETERR;
            switch (lctErr)
            {
                // Codes 1025 to 1033 follow these cases one by one in order; NoErr and
                // OverRunningTime, further down, sit outside that run at 1024 and 1041.
                case NetFreamResults.CmdError:
                    errType = 1025u;
                    break;
                case NetFreamResults.CheckCodeError:
                    errType = 1026u;
                    break;
                case NetFreamResults.LenError:
                    errType = 1027u;
                    break;
                case NetFreamResults.ParameterError:
                    errType = 1028u;
                    break;
                case NetFreamResults.InitMemoryFailed:
                    errType = 1029u;
                    break;
                case NetFreamResults.ModuleJustConnected:
                    errType = 1030u;
                    break;
                case NetFreamResults.ModuleBusy:
                    errType = 1031u;
                    break;
                case NetFreamResults.OverMaxColTime:
                    errType = 1032u;
                    break;
                case NetFreamResults.ShadeMechanismRunningErr:
                    errType = 1033u;
                    break;
                // Even the no-error result maps to a nonzero code, 1024, not to 0.
                case NetFreamResults.NoErr:
                    errType = 1024u;
                    break;
                case NetFreamResults.OverRunningTime:
                    errType = 1041u;
                    break;
                default:
                    break;
            }

            return errType;
        }

        /// <summary>
        /// LCT回复ModuleFlashOperationRes转化为错误类型
        /// </summary>
        public static uint ConvertToErrType(ModuleFlashOperationRes moduleFlashOperationRes)
        {
            // Flash results without a case fall back to ERR_NETERR rather than to a code in the
            // 2048 block.
            uint moduleFlashErr = ErrType.ERR_NETERR;
            switch (moduleFlashOperationRes)
            {
                // Each listed flash result takes the next code from 2048 upward in case order,
                // ending with OtherErr at 2053.
                case ModuleFlashOperationRes.ReadSeted:
                    moduleFlashErr = 2048u;
                    break;
                case ModuleFlashOperationRes.UnReadSeted:
                    moduleFlashErr = 2049u;
                    break;
                case ModuleFlashOperationRes.EventNotFound:
                    moduleFlashErr = 2050u;
                    break;
                case ModuleFlashOperationRes.EventDataRepetition:
                    moduleFlashErr = 2051u;
                    break;
                case ModuleFlashOperationRes.EventDataFull:
                    moduleFlashErr = 2052u;
                    break;
                case ModuleFlashOperationRes.OtherErr:
                    moduleFlashErr = 2053u;
                    break;

                default:
                    break;
            }
            
            return moduleFlashErr;
        }
    }
}
