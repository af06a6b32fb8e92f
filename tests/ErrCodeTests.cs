/*
 * Pins the numeric codes that LctErr and DBErr give for controller, reply, flash and database
 * results, so a changed mapping of any of these enum values fails here.
 */
using Nova.Correct.Application;
using Nova.Database;
using Nova.LCT.CorrectionProtocol;
using Xunit;

public class ErrCodeTests
{
    [Fact]
    public void ControllerAndDatabaseResultsMapToTheirCodes()
    {
        Assert.Equal(1024u, LctErr.ConvertToErrType(NetFreamResults.NoErr));
        Assert.Equal(1030u, LctErr.ConvertToErrType(NetFreamResults.ModuleJustConnected));
        Assert.Equal(1041u, LctErr.ConvertToErrType(NetFreamResults.OverRunningTime));
        Assert.Equal(774u, LctErr.ConvertToErrType(ReplyPackageResult.UartTimeout));
        Assert.Equal(2053u, LctErr.ConvertToErrType(ModuleFlashOperationRes.OtherErr));
        // Database results use their own range; 1542, the failed cabinet operation, is also what
        // FileDbOperation returns for an empty project path.
        Assert.Equal(1536u, DBErr.ConvertToErrType(DBOperationType.CabinetDB_Operate_Success));
        Assert.Equal(1542u, DBErr.ConvertToErrType(DBOperationType.CabinetDB_Operate_Failed));
        Assert.Equal(1544u, DBErr.ConvertToErrType(DBOperationType.WriteCoefs));
    }
}
