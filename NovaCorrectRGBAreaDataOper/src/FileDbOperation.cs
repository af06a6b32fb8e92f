/*
 * Stores and loads a cabinet's per-point luminance and area arrays as BinaryFormatter files under
 * the project directory, with luminance in a Lum subfolder and areas in an Area subfolder. Each
 * file name joins the cabinet name with a two-letter code (first letter, then second letter) or a
 * one-letter area code, and ends in ".txt". The save methods write through SerializeObject, and
 * the read methods go through DeSerializeObject, whose binder admits only double[] and float[],
 * then fill either a ZoneCorrectInfo or out arrays. ProjectPath must be set before any call: every
 * public save or read returns 1542 while it is empty and 0 after a normal run.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Nova.Correct.Application;
using Nova.Correct.Base;

/// <summary>
/// 模组数据文件操作类
/// </summary>
namespace Nova.Correct.RGBAreaDataOper
{
    /// <summary>
    /// 模组数据文件操作类
    /// </summary>
    public class FileDbOperation
    {
        #region construction or destruction, and data

		// 项目路径
        private string _projectPath = "";

        /// <summary>
        /// default constructor
        /// </summary>
        public FileDbOperation()
        { }

		/// <summary>
		/// 测点数据文件所在项目的路径
		/// </summary>
		public string ProjectPath
		{
			// Setting this changes the folder that every later call builds its paths from; nothing
			// checks that it exists, and the subfolders are created on first use.
			set
			{
				_projectPath = value;
			}
			get
			{
				return _projectPath;
			}
		}

        /// <summary>
        /// Construction with Project Path.
        /// </summary>
		/// <param name="projectPath">Project Path.</param>
        public FileDbOperation(string projectPath)
        {
            _projectPath = projectPath;
        }

		#endregion

        /// <summary>
        /// 保存亮度数
        /// </summary>
        /// <param name="ledColorType">颜色类型</param>
        /// <param name="strCabinetName">箱体名，用于文件保存名称</param>
		/// <param name="rData">亮度数据</param>
		/// <param name="gData">亮度数据</param>
		/// <param name="bData">亮度数据</param>
        /// <param name="areaData">面积数据</param>
        /// <returns></returns>
        public uint SaveRgbAndArea(
            LEDColorType ledColorType,
            string strCabinetName,
            double[] rData,
            double[] gData,
			double[] bData,
			float[] areaData)
        {
            // This is checked before any directory is touched, so an unset project path returns
            // 1542 with no side effect.
            if (string.IsNullOrEmpty(_projectPath))
            {
                return 1542u;
            }

            // Both folders are created up front, so the serialize calls below never hit a missing
            // directory.
            string lumPath = Path.Combine(_projectPath, "Lum");//不会改变
            if (!Directory.Exists(lumPath))
            {
                Directory.CreateDirectory(lumPath);
            }

            string areaPath = Path.Combine(_projectPath, "Area");//不会改变
            if (!Directory.Exists(areaPath))
            {
                Directory.CreateDirectory(areaPath);
            }

            // Digital-camera layout: one call writes all three camera channels for one LED colour.
            // For cabinet "C1" and Red, rData goes to Lum/C1-Rr-rgb.txt, gData to C1-Rg-rgb.txt,
            // bData to C1-Rb-rgb.txt and areaData to Area/C1-R-area.txt. White, or any other
            // value, matches no case: nothing is written and the method still returns 0.
            switch (ledColorType)
            {
                case LEDColorType.Red:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Rr-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Rg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Rb-rgb", strCabinetName)) + ".txt";

						string rAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-R-area", strCabinetName)) + ".txt";

						// Each write replaces any existing file of that name. If one write throws,
						// the files written before it stay updated and the later ones keep their
						// old contents.
						SerializeObject(rData, rFileName);
						SerializeObject(gData, gFileName);
						SerializeObject(bData, bFileName);
						SerializeObject(areaData, rAreaFileName);
					}
					break;
				// Green uses the G prefix (Gr, Gg, Gb and G-area), which are the names ReadRgb and
				// ReadArea look for with Green.
				case LEDColorType.Green:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Gr-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Gg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Gb-rgb", strCabinetName)) + ".txt";

						string gAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-G-area", strCabinetName)) + ".txt";

						SerializeObject(rData, rFileName);
						SerializeObject(gData, gFileName);
						SerializeObject(bData, bFileName);
						SerializeObject(areaData, gAreaFileName);
					}
					break;
				case LEDColorType.Blue:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Br-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Bg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Bb-rgb", strCabinetName)) + ".txt";

						string bAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-B-area", strCabinetName)) + ".txt";

						SerializeObject(rData, rFileName);
						SerializeObject(gData, gFileName);
						SerializeObject(bData, bFileName);
						SerializeObject(areaData, bAreaFileName);
					}
					break;
            }

            return 0u;
        }

        /// <summary>
        /// 保存亮度文件
        /// </summary>
        /// <param name="ledColorType">颜色类型</param>
        /// <param name="strCabinetName">箱体名，用于文件保存名称</param>
		/// <param name="rData">亮度数据</param>
		/// <param name="gData">亮度数据</param>
		/// <param name="bData">亮度数据</param>
        /// <param name="areaData">面积数据</param>
        /// <returns></returns>
        public uint SaveXYZAndArea(
            LEDColorType ledColorType,
            FilterWheelType filterWheelType,
            string strCabinetName,
            double[] rData,
            double[] gData,
			double[] bData,
			float[] areaData)
        {
            if (string.IsNullOrEmpty(_projectPath))
            {
                return 1542u;
            }

            string lumPath = Path.Combine(_projectPath, "Lum");//不会改变
            if (!Directory.Exists(lumPath))
            {
                Directory.CreateDirectory(lumPath);
            }

            string areaPath = Path.Combine(_projectPath, "Area");//不会改变
            if (!Directory.Exists(areaPath))
            {
                Directory.CreateDirectory(areaPath);
            }

            // Filter-wheel layout: the filter picks the first letter (X gives R, Y gives G, Z
            // gives B) and the LED colour picks the second. Only the one array that matches the
            // LED colour is used, so three calls per filter fill a full set. For example, Z with
            // Green writes gData to Lum/C1-Bg-rgb.txt. When reading back, ReadRgb(Red) returns the
            // three X-filter files, ReadRgb(Green) the Y files and ReadRgb(Blue) the Z files.
            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    {
                        switch (ledColorType)
                        {
                            case LEDColorType.Red:
                                {
                                    string rFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Rr-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(rData, rFileName);
                                }
                                break;
                            case LEDColorType.Green:
                                {
                                    string gFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Rg-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(gData, gFileName);
                                }
                                break;
                            case LEDColorType.Blue:
                                {
                                    string bFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Rb-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(bData, bFileName);
                                }
                                break;
                        }
                    }
                    break;
                // Only the Y pass saves area data, so areaData is ignored for X and Z, and the
                // area files are keyed by LED colour alone.
                case FilterWheelType.Y:
                    {
                        switch (ledColorType)
                        {
                            case LEDColorType.Red:
                                {
                                    string rFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Gr-rgb", strCabinetName)) + ".txt";
                                    string rAreaFileName = Path.Combine(
										areaPath, string.Format("{0}-R-area", strCabinetName)) + ".txt";
									// In the Red case the area file is written before the
									// luminance file, the reverse of Green and Blue; the order
									// only shows when a write throws partway through.
									SerializeObject(areaData, rAreaFileName);
									SerializeObject(rData, rFileName);
                                }
                                break;
                            case LEDColorType.Green:
                                {
                                    string gFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Gg-rgb", strCabinetName)) + ".txt";
                                    string gAreaFileName = Path.Combine(
										areaPath, string.Format("{0}-G-area", strCabinetName)) + ".txt";

									SerializeObject(gData, gFileName);
									SerializeObject(areaData, gAreaFileName);
								}
                                break;
                            case LEDColorType.Blue:
                                {
                                    string bFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Gb-rgb", strCabinetName)) + ".txt";
                                    string bAreaFileName = Path.Combine(
										areaPath, string.Format("{0}-B-area", strCabinetName)) + ".txt";

									SerializeObject(bData, bFileName);
									SerializeObject(areaData, bAreaFileName);
								}
                                break;
                        }
                    }
                    break;
                // Z uses the B prefix. A filter or colour outside these cases writes nothing, and
                // the method still returns 0.
                case FilterWheelType.Z:
                    {
                        switch (ledColorType)
                        {
                            case LEDColorType.Red:
                                {
                                    string rFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Br-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(rData, rFileName);
                                }
                                break;
                            case LEDColorType.Green:
                                {
                                    string gFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Bg-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(gData, gFileName);
                                }
                                break;
                            case LEDColorType.Blue:
                                {
                                    string bFileName = Path.Combine(
                                        lumPath, string.Format("{0}-Bb-rgb", strCabinetName)) + ".txt";
                                    SerializeObject(bData, bFileName);
                                }
                                break;
                        }
                    }
                    break;
            }

            return 0u;
        }

		/// <summary>
		/// 读取超级像素点亮度
		/// </summary>
		/// <param name="ledColorType"></param>
		/// <param name="strCabinetName"></param>
		/// <param name="zoneCorrectInfo"></param>
		/// <returns></returns>
		public uint ReadRgb(
			LEDColorType ledColorType,
            string strCabinetName,
            ref ZoneCorrectInfo zoneCorrectInfo)
		{
			// zoneCorrectInfo is left unchanged on the 1542 return. Otherwise it must be non-null,
			// because its properties are assigned directly.
			if (string.IsNullOrEmpty(_projectPath))
			{
				return 1542u;
			}

			// The Lum folder is created even on a read. On a fresh project every file check below
			// then fails and the properties become null.
			string lumPath = Path.Combine(_projectPath, "Lum");//不会改变
			if (!Directory.Exists(lumPath))
			{
				Directory.CreateDirectory(lumPath);
			}

			// Only the three properties for the given LED colour are assigned (Red: RLum, RgLum
			// and RbLum from Rr, Rg and Rb), and the other six are left alone, so calling once per
			// colour builds up a full zone. A missing file sets its property to null instead of
			// keeping an old array. A file holding a type other than double[] or float[] throws
			// SerializationException from the binder, and a float[] file fails the double[] cast.
			switch (ledColorType)
			{
				case LEDColorType.Red:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Rr-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Rg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Rb-rgb", strCabinetName)) + ".txt";

						if (File.Exists(rFileName))
						{
							zoneCorrectInfo.RLum = (double[])DeSerializeObject(rFileName);
						}
						else
						{
							zoneCorrectInfo.RLum = null;
						}

						if (File.Exists(gFileName))
						{
							zoneCorrectInfo.RgLum = (double[])DeSerializeObject(gFileName);
						}
						else
						{
							zoneCorrectInfo.RgLum = null;
						}

						if (File.Exists(bFileName))
						{
							zoneCorrectInfo.RbLum = (double[])DeSerializeObject(bFileName);
						}
						else
						{
							zoneCorrectInfo.RbLum = null;
						}
					}
					break;
				// Green fills GrLum, GLum and GbLum from the Gr, Gg and Gb files; Blue below fills
				// BrLum, BgLum and BLum from Br, Bg and Bb.
				case LEDColorType.Green:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Gr-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Gg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Gb-rgb", strCabinetName)) + ".txt";

						if (File.Exists(rFileName))
						{
							zoneCorrectInfo.GrLum = (double[])DeSerializeObject(rFileName);
						}
						else
						{
							zoneCorrectInfo.GrLum = null;
						}

						if (File.Exists(gFileName))
						{
							zoneCorrectInfo.GLum = (double[])DeSerializeObject(gFileName);
						}
						else
						{
							zoneCorrectInfo.GLum = null;
						}

						if (File.Exists(bFileName))
						{
							zoneCorrectInfo.GbLum = (double[])DeSerializeObject(bFileName);
						}
						else
						{
							zoneCorrectInfo.GbLum = null;
						}
					}
					break;
				case LEDColorType.Blue:
					{
						string rFileName = Path.Combine(
							lumPath, string.Format("{0}-Br-rgb", strCabinetName)) + ".txt";
						string gFileName = Path.Combine(
							lumPath, string.Format("{0}-Bg-rgb", strCabinetName)) + ".txt";
						string bFileName = Path.Combine(
							lumPath, string.Format("{0}-Bb-rgb", strCabinetName)) + ".txt";

						if (File.Exists(rFileName))
						{
							zoneCorrectInfo.BrLum = (double[])DeSerializeObject(rFileName);
						}
						else
						{
							zoneCorrectInfo.BrLum = null;
						}

						if (File.Exists(gFileName))
						{
							zoneCorrectInfo.BgLum = (double[])DeSerializeObject(gFileName);
						}
						else
						{
							zoneCorrectInfo.BgLum = null;
						}

						if (File.Exists(bFileName))
						{
							zoneCorrectInfo.BLum = (double[])DeSerializeObject(bFileName);
						}
						else
						{
							zoneCorrectInfo.BLum = null;
						}
					}
					break;
			}

			return 0u;
		}

		/// <summary>
        /// 读取超级像素点亮度
        /// </summary>
        /// <param name="ledColorType"></param>
		/// <param name="rData"></param>
		/// <param name="gData"></param>
		/// <param name="bData"></param>
        /// <returns></returns>
        public uint ReadRgb(
            LEDColorType ledColorType,
            string strCabinetName,
            out double[] rData,
            out double[] gData,
            out double[] bData)
        {
			// The outputs are cleared first so they are defined on the 1542 early return and when
			// the colour matches no case.
			rData = null;
			gData = null;
			bData = null;

            if (string.IsNullOrEmpty(_projectPath))
            {
                return 1542u;
            }

            string lumPath = Path.Combine(_projectPath, "Lum");//不会改变
            if (!Directory.Exists(lumPath))
            {
                Directory.CreateDirectory(lumPath);
            }

            // The files are chosen as in the ref overload: Red reads Rr, Rg and Rb into rData,
            // gData and bData, in that order.
            switch (ledColorType)
            {
                case LEDColorType.Red:
                    {
                        string rFileName = Path.Combine(
                            lumPath, string.Format("{0}-Rr-rgb", strCabinetName)) + ".txt";
                        string gFileName = Path.Combine(
                            lumPath, string.Format("{0}-Rg-rgb", strCabinetName)) + ".txt";
                        string bFileName = Path.Combine(
                            lumPath, string.Format("{0}-Rb-rgb", strCabinetName)) + ".txt";


						// No existence check is made here, so a missing file makes the FileStream
						// in DeSerializeObject throw FileNotFoundException out of this method
						// instead of yielding null.
						rData = (double[])DeSerializeObject(rFileName);
						gData = (double[])DeSerializeObject(gFileName);
						bData = (double[])DeSerializeObject(bFileName);

                    }
                    break;
                case LEDColorType.Green:
                    {
                        string rFileName = Path.Combine(
                            lumPath, string.Format("{0}-Gr-rgb", strCabinetName)) + ".txt";
                        string gFileName = Path.Combine(
                            lumPath, string.Format("{0}-Gg-rgb", strCabinetName)) + ".txt";
                        string bFileName = Path.Combine(
                            lumPath, string.Format("{0}-Gb-rgb", strCabinetName)) + ".txt";


						rData = (double[])DeSerializeObject(rFileName);
						gData = (double[])DeSerializeObject(gFileName);
						bData = (double[])DeSerializeObject(bFileName);
                    }
                    break;
                case LEDColorType.Blue:
                    {
                        string rFileName = Path.Combine(
                            lumPath, string.Format("{0}-Br-rgb", strCabinetName)) + ".txt";
                        string gFileName = Path.Combine(
                            lumPath, string.Format("{0}-Bg-rgb", strCabinetName)) + ".txt";
                        string bFileName = Path.Combine(
                            lumPath, string.Format("{0}-Bb-rgb", strCabinetName)) + ".txt";


						rData = (double[])DeSerializeObject(rFileName);
						gData = (double[])DeSerializeObject(gFileName);
						bData = (double[])DeSerializeObject(bFileName);
                    }
                    break;
            }

            return 0u;
        }

		/// <summary>
		/// 读取超级像素数据的面积数据
		/// </summary>
		/// <param name="ledColorType"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public uint ReadArea(LEDColorType ledColorType, string strCabinetName, out double[] data)
		{
			// data is cleared first, so it is null on the 1542 return, on a missing file and on a
			// colour that matches no case.
			data = null;
			if (string.IsNullOrEmpty(_projectPath))
			{
				return 1542u;
			}
			
			string areaPath = Path.Combine(_projectPath, "Area");//不会改变
			if (!Directory.Exists(areaPath))
			{
				Directory.CreateDirectory(areaPath);
			}
			
			// Area file names carry only the LED colour: for cabinet "C1", Red reads
			// Area/C1-R-area.txt, the same file both save methods write.
			switch (ledColorType)
			{
				case LEDColorType.Red:
					{
						string rAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-R-area", strCabinetName)) + ".txt";

						if (File.Exists(rAreaFileName))
						{
							// Area files written by the save methods contain float[], widened here
							// to double[].
							data = Array.ConvertAll((float[])DeSerializeObject(rAreaFileName), v => (double)v);
						}
						else
						{
							data = null;
						}
					}
					break;
				case LEDColorType.Green:
					{
						string gAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-G-area", strCabinetName)) + ".txt";

						if (File.Exists(gAreaFileName))
						{
							data = Array.ConvertAll((float[])DeSerializeObject(gAreaFileName), v => (double)v);
						}
						else
						{
							data = null;
						}

					}
					break;
				case LEDColorType.Blue:
					{
						string bAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-B-area", strCabinetName)) + ".txt";

						if (File.Exists(bAreaFileName))
						{
							data = Array.ConvertAll((float[])DeSerializeObject(bAreaFileName), v => (double)v);
						}
						else
						{
							data = null;
						}
					}
					break;
			}
			
			return 0u;
		}

		/// <summary>
		/// 读取超级像素数据的面积数据
		/// </summary>
		/// <param name="ledColorType"></param>
		/// <param name="strCabinetName"></param>
		/// <param name="zoneCorrectInfo"></param>
		/// <returns></returns>
		public uint ReadArea(
			LEDColorType ledColorType,
			string strCabinetName,
			ref ZoneCorrectInfo zoneCorrectInfo)
		{
			if (string.IsNullOrEmpty(_projectPath))
			{
				return 1542u;
			}

			string areaPath = Path.Combine(_projectPath, "Area");//不会改变
			if (!Directory.Exists(areaPath))
			{
				Directory.CreateDirectory(areaPath);
			}

			// Only the area property for the given colour changes; the other two keep their
			// current values.
			switch (ledColorType)
			{
				case LEDColorType.Red:
					{
						string rAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-R-area", strCabinetName)) + ".txt";

						// The property is set to null before reading so that, if deserializing
						// throws, it does not keep the previous cabinet's area.
						zoneCorrectInfo.AreaRedInfo = null;
						if (File.Exists(rAreaFileName))
						{
							// The value stays float[] here, while the out overload widens it to
							// double[]. A file holding double[] passes the binder but fails this
							// cast with InvalidCastException.
							zoneCorrectInfo.AreaRedInfo = (float[])DeSerializeObject(rAreaFileName);
						}
						else
						{
							zoneCorrectInfo.AreaRedInfo = null;
						}
					}
					break;
				case LEDColorType.Green:
					{
						string gAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-G-area", strCabinetName)) + ".txt";

						zoneCorrectInfo.AreaGreenInfo = null;
						if (File.Exists(gAreaFileName))
						{
							zoneCorrectInfo.AreaGreenInfo = (float[])DeSerializeObject(gAreaFileName);
						}
						else
						{
							zoneCorrectInfo.AreaGreenInfo = null;
						}

					}
					break;
				case LEDColorType.Blue:
					{
						string bAreaFileName = Path.Combine(
							areaPath, string.Format("{0}-B-area", strCabinetName)) + ".txt";

						zoneCorrectInfo.AreaBlueInfo = null;
						if (File.Exists(bAreaFileName))
						{
							zoneCorrectInfo.AreaBlueInfo = (float[])DeSerializeObject(bAreaFileName);
						}
						else
						{
							zoneCorrectInfo.AreaBlueInfo = null;
						}
					}
					break;
			}

			return 0u;
		}

		/// <summary>
		/// 序列化类并保存到文件
		/// </summary>
		/// <param name="obj">对象</param>
		/// <param name="fileName">文件名</param>
		public void SerializeObject(object obj, string fileName)
		{
			// Creates or truncates fileName and writes obj in BinaryFormatter form. The containing
			// folder must already exist, and the save methods create it first.
			IFormatter formatter = new BinaryFormatter();
			// FileShare.None means no other handle can open the file while it is being written.
			Stream stream = new FileStream(
				fileName, FileMode.Create, FileAccess.Write, FileShare.None);
			try
			{
				formatter.Serialize(stream, obj);
			}
			finally
			{
				// The stream is closed whether or not Serialize returns normally.
				stream.Close();
			}
		}

		/// <summary>
		/// 读取文件反序列化为类
		/// </summary>
		/// <param name="fielName"></param>
		/// <returns></returns>
		public object DeSerializeObject(string fielName)
		{
			IFormatter formatter = new BinaryFormatter();
			// The binder is set before Deserialize so that the type names the formatter resolves
			// go through DataArrayBinder.
			formatter.Binder = new DataArrayBinder();
			// The file is opened read-only with FileShare.Read, so several readers may load the
			// same file at once, but not while SerializeObject holds it.
			Stream stream = new FileStream(fielName, FileMode.Open, FileAccess.Read, FileShare.Read);
			object obj;
			try
			{
				obj = formatter.Deserialize(stream);
			}
			finally
			{
				stream.Close();
			}

			// The result is returned as object; callers cast it to double[] or float[] according
			// to which file they opened.
			return obj;
		}

		/// <summary>
		/// 只允许反序列化数据数组
		/// </summary>
		private sealed class DataArrayBinder : SerializationBinder
		{
			/// <summary>
			/// The match is on the type name alone, ignoring assemblyName. "System.Double[]" and
			/// "System.Single[]" are the only names mapped to a type, and any other name throws,
			/// which surfaces through DeSerializeObject and each read method.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(double[]).FullName)
				{
					return typeof(double[]);
				}
				if (typeName == typeof(float[]).FullName)
				{
					return typeof(float[]);
				}
				throw new SerializationException("Unexpected type in data file: " + typeName);
			}
		}
	
	}
}
