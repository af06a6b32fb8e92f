/*
 * Logs timing for a named step from begin and end tick values.
 */
using System;

namespace Nova.Correct.Log
{
    public static class TimeCountOutPut
    {
        public static void WriteTickTime(string operStep, int endTick,int beginTick)
        {
            try
            {

            }
            catch(Exception ex)
            {
                // Recording failures go through the normal trace tag, not the error tag.
                ErrMessageWrite.OutputTraceString("时间记录异常："+ex.Message);
            }
        }
    }
}
