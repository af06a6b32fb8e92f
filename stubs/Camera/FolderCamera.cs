// Stand-in for the camera device and its driver (Nova.CameraCtrl): a camera whose photos are frames
// taken from a folder; not the maker's code.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using CameraCtrl;
using Nova.Correct.CameraInterface;

namespace Nova.CameraCtrl
{
    /// <summary>
    /// A connected camera. Capture(path) takes the frame of the same file name from the frames
    /// folder (the photo the camera would take there), writes it to path and reports it through
    /// CaptureImageEvent from another thread; a missing frame is a failed capture.
    /// The filter-wheel (QSI) camera's frames are 16-bit binary PGM files named like the shot
    /// ("red-area"); the digital camera's frames are raw files "&lt;shot&gt;.cr2" (any raw file dcraw
    /// reads, e.g. an uncompressed DNG), written to "&lt;path&gt;.cr2".
    /// </summary>
    public class FolderCamera : ICameraController, ICameraInfo
    {
        /// <summary>
        /// appSettings key of the frames folder (relative to the program folder, or absolute)
        /// </summary>
        public const string FRAMESFOLDERKEY = "CameraFramesFolder";
        private const string RAWEXTENSION = ".cr2";
        private const string DCRAW = "/usr/bin/dcraw";

        private readonly string _framesFolder;
        private readonly bool _isDigitalCamera;
        private readonly object _sizeLock = new object();
        private Size _frameSize = Size.Empty;
        private bool _isConnect = true;
        private string _tv = "0.1";
        private int _postion = 1;

        public event CaptureEventHandler CaptureImageEvent;
        public event EventHandler ShutDownEvent;

        /// <summary>
        /// Camera on the frames folder named by the CameraFramesFolder setting.
        /// </summary>
        public FolderCamera(bool isDigitalCamera)
            : this(ConfigurationManager.AppSettings[FRAMESFOLDERKEY] ?? "Frames", isDigitalCamera)
        {
        }

        public FolderCamera(string framesFolder, bool isDigitalCamera)
        {
            _framesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, framesFolder);
            _isDigitalCamera = isDigitalCamera;
        }

        public string FramesFolder
        {
            get { return _framesFolder; }
        }

        public bool IsConnect
        {
            get { return _isConnect; }
            set
            {
                bool wasConnected = _isConnect;
                _isConnect = value;
                if (wasConnected && !value && ShutDownEvent != null)
                {
                    ShutDownEvent(this, EventArgs.Empty);
                }
            }
        }

        public int Postion
        {
            get { return _postion; }
        }

        public int NImageWidth
        {
            get { return FrameSize().Width; }
        }

        public int NImageHeight
        {
            get { return FrameSize().Height; }
        }

        public short GetCameraCount()
        {
            return (short)(_isConnect ? 1 : 0);
        }

        public string GetCameraTv()
        {
            return _tv;
        }

        public bool SetCameraTv(string tv)
        {
            double seconds;
            if (!_isConnect || !double.TryParse(tv, NumberStyles.Float, CultureInfo.CurrentCulture, out seconds) || seconds <= 0)
            {
                return false;
            }
            _tv = tv;
            return true;
        }

        public string GetTvMode()
        {
            return _isConnect ? "Manual" : string.Empty;
        }

        public bool SetFilterWheelPosition(int position)
        {
            if (!_isConnect || position < 0 || position > 2)
            {
                return false;
            }
            _postion = position;
            return true;
        }

        public bool Capture(string imageSaveFileName)
        {
            if (!_isConnect)
            {
                return false;
            }
            string extension = _isDigitalCamera ? RAWEXTENSION : string.Empty;
            string frame = Path.Combine(_framesFolder, Path.GetFileName(imageSaveFileName) + extension);
            string target = imageSaveFileName + extension;
            Thread shot = new Thread(delegate () { TakeFrame(imageSaveFileName, frame, target); });
            shot.IsBackground = true;
            shot.Start();
            return true;
        }

        private void TakeFrame(string imageSaveFileName, string frame, string target)
        {
            CaptureEventArgs result;
            if (!File.Exists(frame))
            {
                result = new CaptureEventArgs(false, "no frame " + frame, false);
            }
            else
            {
                try
                {
                    File.Copy(frame, target, true);
                    Size size = ReadFrameSize(target);
                    lock (_sizeLock)
                    {
                        _frameSize = size;
                    }
                    result = new CaptureEventArgs(true, imageSaveFileName, false);
                }
                catch (Exception ex)
                {
                    result = new CaptureEventArgs(false, ex.Message, ex is IOException && IsLowSpace(target, frame));
                }
            }
            if (CaptureImageEvent != null)
            {
                CaptureImageEvent(this, result);
            }
        }

        private static bool IsLowSpace(string target, string frame)
        {
            try
            {
                DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(target)));
                return drive.AvailableFreeSpace < new FileInfo(frame).Length;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Size of the last frame taken; before the first shot, of the first frame in the folder.
        /// </summary>
        private Size FrameSize()
        {
            lock (_sizeLock)
            {
                if (_frameSize.IsEmpty && Directory.Exists(_framesFolder))
                {
                    string[] frames = Directory.GetFiles(_framesFolder);
                    Array.Sort(frames, StringComparer.Ordinal);
                    foreach (string frame in frames)
                    {
                        if (_isDigitalCamera == frame.EndsWith(RAWEXTENSION, StringComparison.OrdinalIgnoreCase))
                        {
                            _frameSize = ReadFrameSize(frame);
                            if (!_frameSize.IsEmpty)
                            {
                                break;
                            }
                        }
                    }
                }
                return _frameSize;
            }
        }

        private Size ReadFrameSize(string frame)
        {
            return _isDigitalCamera ? ReadRawSize(frame) : ReadPgmSize(frame);
        }

        /// <summary>
        /// Width and height from a binary PGM header ("P5 w h maxval"); empty if it is none.
        /// </summary>
        private static Size ReadPgmSize(string frame)
        {
            byte[] head = new byte[256];
            int count;
            using (FileStream stream = File.OpenRead(frame))
            {
                count = stream.Read(head, 0, head.Length);
            }
            string text = Encoding.ASCII.GetString(head, 0, count);
            string[] tokens = text.Split(new char[] { ' ', '\t', '\r', '\n' }, 4, StringSplitOptions.RemoveEmptyEntries);
            int width, height;
            if (tokens.Length < 3 || tokens[0] != "P5" || !int.TryParse(tokens[1], out width) || !int.TryParse(tokens[2], out height))
            {
                return Size.Empty;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Size of the image dcraw makes of a raw file ("Output size: W x H" of dcraw -i -v -D).
        /// </summary>
        private static Size ReadRawSize(string frame)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(DCRAW, "-i -v -D \"" + frame + "\"");
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                using (Process process = Process.Start(startInfo))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    foreach (string line in output.Split('\n'))
                    {
                        if (line.StartsWith("Output size:"))
                        {
                            string[] parts = line.Substring(12).Split('x');
                            return new Size(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return Size.Empty;
        }
    }
}
