/*
 * Adapts the shared single-color capture and analysis flow to a filter-wheel camera. Each run
 * covers one filter and one LED color, images are read with one channel, and the per-lamp sums go
 * into the ZoneCorrectInfo array matching that filter and color. A static list shared by every
 * instance orders the running filter-color pairs, and a pair proceeds only while its position is
 * below AllowedNum. EnterQueue, IsMyTurn and LeaveQueue all lock _slotLock, and shot counts per
 * pair are kept in CurrentDic.
 */
using System.Collections.Generic;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.SingleColorHandle;

namespace Nova.Correct.QSISingleColorHandle
{
    /// <summary>
    /// 滤光轮（QSI）相机的单色采集分析：与数码相机相同，但每个对象只拍一个滤片（FilterWheelType），
    /// 图像为单通道 PGM（&lt;图像名&gt;，不带扩展名）；测出的亮度按 FileDbOperation 的排列写入 ZoneCorrectInfo：
    /// X 滤片 RLum/RgLum/RbLum，Y 滤片 GrLum/GLum/GbLum，Z 滤片 BrLum/BgLum/BLum（后一字母为灯点颜色），
    /// 面积取 Y 滤片的测量。同时分析的对象按启动顺序排在 CurrentObj 中，同样受 SingleColorManage.AllowedNum 限制。
    /// </summary>
    public class QSISingleColorManage : SingleColorManage
    {
        /// <summary>
        /// Static, so every instance in the process shares one order; entries are matched by
        /// CaptureObj value equality, not by reference.
        /// </summary>
        private static List<CaptureObj> _currentObj = new List<CaptureObj>();

        public QSISingleColorManage(ICalibrationCapture calibrationCapture)
            : base(calibrationCapture)
        {
        }

        /// <summary>
        /// 已启动未完成的滤片与颜色，按启动顺序
        /// </summary>
        public static List<CaptureObj> CurrentObj
        {
            get { return _currentObj; }
        }

        /// <summary>
        /// A new CaptureObj is built on each read, so Contains, IndexOf, Remove and dictionary
        /// lookups find earlier entries only through CaptureObj's value equality.
        /// </summary>
        private CaptureObj Key
        {
            get
            {
                CaptureObj key = new CaptureObj();
                key.FilterWheel = FilterWheelType;
                key.Ledcolor = LedColorType;
                return key;
            }
        }

        protected override string Name
        {
            get { return "QSISingleColorManage-" + Key; }
        }

        /// <summary>
        /// Each image has one channel, and LitChannel points at that channel, index 0.
        /// </summary>
        protected override int ChannelCount
        {
            get { return 1; }
        }

        protected override int LitChannel
        {
            get { return 0; }
        }

        /// <summary>
        /// "red-y-0-1" 为红色、Y 滤片、点阵第 0 列第 1 行相位
        /// </summary>
        protected override string ShotName(int currentCol, int currentRow)
        {
            return string.Format("{0}-{1}-{2}-{3}", LedColorType.ToString().ToLower(), FilterWheelType.ToString().ToLower(),
                currentCol, currentRow);
        }

        protected override uint ReadShot(CaptureParam shot, out ushort[] image)
        {
            return CameraImageProcessor.ReadImageByQSI(shot.ImageSaveFileName, CameraInfo, out image);
        }

        protected override void StoreResult(ZoneCorrectInfo zoneCorrectInfo, double[][] sums, float[] area)
        {
            // Only sums[0] exists because ChannelCount is 1.
            double[] lum = sums[0];
            switch (FilterWheelType)
            {
                case FilterWheelType.X:
                    switch (LedColorType)
                    {
                        case LEDColorType.Red:
                            zoneCorrectInfo.RLum = lum;
                            break;
                        case LEDColorType.Green:
                            zoneCorrectInfo.RgLum = lum;
                            break;
                        case LEDColorType.Blue:
                            zoneCorrectInfo.RbLum = lum;
                            break;
                    }
                    break;
                case FilterWheelType.Z:
                    switch (LedColorType)
                    {
                        case LEDColorType.Red:
                            zoneCorrectInfo.BrLum = lum;
                            break;
                        case LEDColorType.Green:
                            zoneCorrectInfo.BgLum = lum;
                            break;
                        case LEDColorType.Blue:
                            zoneCorrectInfo.BLum = lum;
                            break;
                    }
                    break;
                // Any filter other than X and Z is stored as Y, and only this branch stores area,
                // so the area always comes from the Y measurement; an LED color other than red,
                // green or blue stores nothing.
                default:
                    switch (LedColorType)
                    {
                        case LEDColorType.Red:
                            zoneCorrectInfo.GrLum = lum;
                            zoneCorrectInfo.AreaRedInfo = area;
                            zoneCorrectInfo.DicAreaInfo[LEDColorType.Red] = area;
                            break;
                        case LEDColorType.Green:
                            zoneCorrectInfo.GLum = lum;
                            zoneCorrectInfo.AreaGreenInfo = area;
                            zoneCorrectInfo.DicAreaInfo[LEDColorType.Green] = area;
                            break;
                        case LEDColorType.Blue:
                            zoneCorrectInfo.GbLum = lum;
                            zoneCorrectInfo.AreaBlueInfo = area;
                            zoneCorrectInfo.DicAreaInfo[LEDColorType.Blue] = area;
                            break;
                    }
                    break;
            }
        }

        protected override void ResetCount()
        {
            // Clearing drops the counts of other pairs, then this pair is seeded at 0 so that
            // CountShot's read-then-increment finds the key.
            CurrentDic.Clear();
            CurrentDic[Key] = 0;
        }

        protected override void CountShot(CaptureParam shot)
        {
            CaptureObj key = Key;
            // The indexer read throws KeyNotFoundException unless ResetCount has already run for
            // this same pair.
            CurrentDic[key] = CurrentDic[key] + 1;
        }

        protected override void EnterQueue()
        {
            lock (_slotLock)
            {
                // The Contains check keeps a pair from being added twice, so a repeated EnterQueue
                // does not take a second position.
                if (!_currentObj.Contains(Key))
                {
                    _currentObj.Add(Key);
                }
            }
        }

        protected override void LeaveQueue()
        {
            lock (_slotLock)
            {
                // Removing shifts later pairs forward, which can let the next waiting pair pass
                // IsMyTurn.
                _currentObj.Remove(Key);
            }
        }

        protected override bool IsMyTurn()
        {
            lock (_slotLock)
            {
                int index = _currentObj.IndexOf(Key);
                // e.g. with AllowedNum 2 and the list [red-X, green-Y, blue-Z], blue-Z waits at
                // index 2 until one of the first two leaves; a pair not in the list never gets a
                // turn.
                return index >= 0 && index < AllowedNum;
            }
        }
    }
}
