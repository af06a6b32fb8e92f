/*
 * Checks CoefController.WriteCoef against an in-memory 16×8 controller. A good upload is read back
 * as per-rectangle averages, and a disconnect, a null coefficient array and a refused upload each
 * give their own error code.
 */
using System.Threading;
using LCT3Lib;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.LCT.CorrectionProtocol;
using Xunit;

namespace Program.Tests
{
    public class CoefControllerTests
    {
        private static LedZoneCoefficient Zone(int begCol, int begRow, int cols, int rows)
        {
            // Nine coefficients per pixel, laid out pixel after pixel.
            ushort[] coefs = new ushort[cols * rows * 9];
            for (int i = 0; i < coefs.Length; i++)
            {
                // Positions 0, 4 and 8 of each group of nine get 3000 + 7·i, and the others get i.
                // For example, i = 9 gives 3063, i = 13 gives 3091 and i = 10 gives 10.
                coefs[i] = (ushort)(i % 9 % 4 == 0 ? 3000 + 7 * i : i);
            }
            LedZoneInfo zone = new LedZoneInfo { AreaID = "1", PixelBegCol = begCol, PixelBegRow = begRow, PixelColCount = cols, PixelRowCount = rows };
            return new LedZoneCoefficient { LedZone = zone, Coefficient = coefs };
        }

        /// <summary>Reads the nine averages of a rectangle as ModuleCorrectManager does (inclusive ends, answer by event).</summary>
        private static float[] ReadAverages(ICorrection lct, LedZoneInfo zone)
        {
            float[] averages = null;
            ManualResetEvent answered = new ManualResetEvent(false);
            // The handler is subscribed before the request, so the answer cannot be missed. The
            // NoErr check runs on whatever thread raises the event.
            lct.NotifyRectAverCoefsEvent += (s, e) => { Assert.Equal(NetFreamResults.NoErr, e.NetResult); averages = e.AverCoefs; answered.Set(); };
            // The ends are inclusive. A zone at 3,2 of 5×4 asks for columns 3..7 and rows 2..5.
            lct.LCT3_GetRectAverCoefs(zone.PixelBegCol, zone.PixelBegRow,
                zone.PixelBegCol + zone.PixelColCount - 1, zone.PixelBegRow + zone.PixelRowCount - 1);
            Assert.True(answered.WaitOne(5000));
            return averages;
        }

        [Fact]
        public void WriteCoef_uploads_the_zone_and_the_controller_holds_it()
        {
            InMemoryCorrection lct = new InMemoryCorrection(16, 8);
            LedZoneCoefficient zone = Zone(3, 2, 5, 4);

            // 0 is success.
            Assert.Equal(0u, new CoefController(lct).WriteCoef(zone, 5));

            float[] averages = ReadAverages(lct, zone.LedZone);
            for (int k = 0; k < 9; k++)
            {
                double sum = 0;
                // A stride of 9 sums coefficient k over all 20 pixels (5×4). The average is
                // compared to 2 decimals.
                for (int i = k; i < zone.Coefficient.Length; i += 9)
                {
                    sum += zone.Coefficient[i];
                }
                Assert.Equal(sum / 20, averages[k], 2);
            }
            // Outside the zone nothing changed; the zone is shown and correction is on.
            Assert.Equal(new ushort[] { 4096, 0, 0, 0, 4096, 0, 0, 0, 4096 }, lct.GetCoefficients(8, 2));
            Assert.Equal(new System.Drawing.Rectangle(3, 2, 5, 4), lct.Shown.Rect);
            Assert.True(lct.CorrectionEnabled);
        }

        [Fact]
        public void A_disconnect_during_the_wait_gives_the_network_error()
        {
            InMemoryCorrection lct = new InMemoryCorrection(16, 8);
            // The controller has taken the data; the connection drops before the upload result.
            lct.WriteCoefficientsEvent += (s, e) => { Thread.Sleep(300); lct.Disconnect(); };

            Assert.Equal(ErrType.ERR_NETERR, new CoefController(lct).WriteCoef(Zone(0, 0, 4, 4), 5));
            Assert.False(lct.IsConnect);
        }

        [Fact]
        public void An_exception_during_the_upload_gives_the_network_error()
        {
            InMemoryCorrection lct = new InMemoryCorrection(16, 8);
            // The zone's coefficients are not created yet: WriteCoef throws on them.
            LedZoneCoefficient zone = Zone(0, 0, 4, 4);
            // A null coefficient array makes the upload throw, and WriteCoef reports it as a
            // network error.
            zone.Coefficient = null;

            Assert.Equal(ErrType.ERR_NETERR, new CoefController(lct).WriteCoef(zone, 5));
        }

        [Fact]
        public void A_failed_upload_gives_LctErrs_code()
        {
            InMemoryCorrection lct = new InMemoryCorrection(16, 8);
            // Only the next upload fails, with ModuleBusy. WriteCoef returns that status converted
            // by LctErr.
            lct.FailNextUpload(NetFreamResults.ModuleBusy);
            LedZoneCoefficient zone = Zone(0, 0, 4, 4);

            Assert.Equal(LctErr.ConvertToErrType(NetFreamResults.ModuleBusy), new CoefController(lct).WriteCoef(zone, 5));
            // After the refused upload, the zone still averages to the identity coefficients.
            Assert.Equal(new float[] { 4096, 0, 0, 0, 4096, 0, 0, 0, 4096 }, ReadAverages(lct, zone.LedZone));
        }
    }
}
