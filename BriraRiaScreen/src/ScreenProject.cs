/*
 * Describes where a screen project's files live and saves or loads that description as XML.
 * ProjectInfo holds the project name, its folders and two path records: DatabaseInfo for the older
 * layout, with everything in one folder, and DatabaseInfoNew for the newer one. The path
 * constructor builds the standard layout and sets IsUseNewMark. SaveProject serializes a
 * ProjectInfo to its ProjectFilePath. ReadProject deserializes it and rebases every stored path
 * onto the folder the file is read from, taking the old or new branch by IsUseNewMark. GetFileName
 * then returns one DatabaseInfoNew path chosen by DBFileType.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Nova.Correct.Log;

namespace BriraRia.Screen
{   
  /// <summary>
  /// 创建新项目传入此结构
  /// </summary>
  [Serializable]
  public class ProjectInfo
    {
        /// <summary>
        /// Neither constructor sets this, so it stays false unless a caller or the deserialized XML
        /// changes it.
        /// </summary>
        private bool isNewProject = false;
        /// <summary>
        /// 是否是新创建的project
        /// </summary>
        public bool IsNewProject
        {
            get { return isNewProject; }
            set { isNewProject = value; }
        }
        private string _projectName = "";
        /// <summary>
        /// project的名
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }
        private string _projectFilePath = "";
        //project文件存储路径
        public string ProjectFilePath
        {
            get { return _projectFilePath; }
            set { _projectFilePath = value; }
        }
        private string _projectDirectory = "";
        //project文件存储文件夹
        public string ProjectDirectory
        {
            get { return _projectDirectory; }
            set { _projectDirectory = value; }
        }
        private string _areaInfoDirectory = "";
        //frame的数据集合（点重新定义等项目新增加的数据存储文件夹）
        public string AreaInfoDirectory
        {
          get { return _areaInfoDirectory; }
          set { _areaInfoDirectory = value; }
        }
        private string _rgbInfoDirectory = "";
        //RGB的数据集合
        public string RgbInfoDirectory
        {
          get { return _rgbInfoDirectory; }
          set { _rgbInfoDirectory = value; }
        }
        private string _tempdataDirectory = "";
        //系数的数据集合
        public string TempdataDirectory
        {
            get { return _tempdataDirectory; }
            set { _tempdataDirectory = value; }
        }
        /// <summary>
        /// The inline instance keeps this non-null after the parameterless constructor and after
        /// deserialization when the element is absent, and ReadProject dereferences it without a
        /// null check.
        /// </summary>
        private DatabaseInfo _databaseInfo = new DatabaseInfo();
        //存储DB文件以及NoGap系数文件
        public DatabaseInfo DatabaseInfo
        {
           get{ return _databaseInfo; }
           set{ _databaseInfo = value; }
        }
        private DatabaseInfoNew _databaseInfoNew = new DatabaseInfoNew();
        /// <summary>
        /// 存储NEW数据库
        /// </summary>
        public DatabaseInfoNew DatabaseInfoNew
        {
          get { return _databaseInfoNew; }
          set { _databaseInfoNew = value; }
        }
        /// <summary>
        /// ReadProject uses this to choose between rebasing DatabaseInfo and DatabaseInfoNew. A
        /// project built with the parameterless constructor keeps false and is read back as an old
        /// project.
        /// </summary>
        private bool _isUseNewMark = false;
        /// <summary>
        /// 是否符合标准格式（检测区域定义 和 文件存储目录都符合设置成true）
        /// </summary>
        public bool IsUseNewMark
        {
          get {return _isUseNewMark;}
          set { _isUseNewMark = value; }
        }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances in
        /// ReadProject.
        /// </summary>
        public ProjectInfo()
        { }
        /// <summary>
        /// 根据filePath构造 标准新项目
        /// </summary>
        /// <param name="filePath">new filePath xxx\xxxx\xxxx.Nspro(xxx\ProjectName\ProjectName.Nspro)</param>
        public ProjectInfo(string filePath)
        {
            // Trace for "C:\p\Demo.Nspro": the name is "Demo", the project folder is "C:\p\Demo"
            // and ProjectFilePath is "C:\p\Demo\Demo.Nspro". The project file moves one folder
            // deeper than the given path. Only strings are built here; no folder is created.
            this._projectName = Path.GetFileNameWithoutExtension(filePath);
            this._projectDirectory = Path.GetDirectoryName(filePath) + @"\" + _projectName;//ProjectName文件夹(xxx\ProjectName\ProjectName.Nspro文件夹)
            this._projectFilePath = this._projectDirectory + @"\" + _projectName + ".Nspro";//ProjectName.Nspro文件路径
            this._areaInfoDirectory = this._projectDirectory + @"\AreaInfo";//AreaInfo文件夹(xxx\ProjectName\AreaInfo文件夹)
            this._rgbInfoDirectory = this._projectDirectory + @"\RgbInfo";//RgbInfo文件夹(xxx\ProjectName\RgbInfo文件夹)
            this._tempdataDirectory = this._projectDirectory + @"\Tempdata";//Tempdata文件夹(xxx\ProjectName\Tempdata文件夹)

            // Old-layout files sit directly in the project folder, as "Demo.db" and
            // "Demo-NoGap.ngcoef".
            this._databaseInfo.DatabaseInfoDirectory = this._projectDirectory;//db、ngcoef文件夹(以新项目为优先)
            this._databaseInfo.DbFilePath = Path.Combine(this._databaseInfo.DatabaseInfoDirectory , _projectName + ".db");//db文件路径
            this._databaseInfo.NoGapCoefFilePath = Path.Combine(this._databaseInfo.DatabaseInfoDirectory , _projectName + "-NoGap.ngcoef");//ngcoef文件路径
            this._isUseNewMark = true;

            // New-layout coefficient files go under Tempdata, as
            // "Tempdata\Demo-ScreenCoefPath.db". DbFilePaths is not set here and stays null.
            this._databaseInfoNew.DatabaseInfoDirectory = this._projectDirectory;
            this._databaseInfoNew.AllScreenCoefPath = Path.Combine(this._tempdataDirectory , _projectName + "-ScreenCoefPath.db");
            this._databaseInfoNew.SubAreaCoefPath = Path.Combine(this._tempdataDirectory , _projectName + "-SubAreaCoefPath.db");
        }
    }

   /// <summary>
   /// 标准格式所有文件必须保存在同一层文件目录下（老格式的数据）
   /// </summary>
  [Serializable]
    public class DatabaseInfo
    {
        private string _databaseInfoDirectory = "";//db、ngcoef文件保存的绝对路径
        public string DatabaseInfoDirectory
        {
            get { return _databaseInfoDirectory; }
            set { _databaseInfoDirectory = value; }
        }
        private string _dbFilePath = "";//db文件绝对路径
        public string DbFilePath
        {
            get { return _dbFilePath; }
            set { _dbFilePath = value; }
        }
        private string _noGapCoefFilePath = "";//ngcoef文件绝对路径
        public string NoGapCoefFilePath
        {
            get { return _noGapCoefFilePath; }
            set { _noGapCoefFilePath = value; }
        }
    }
/// <summary>
/// NEW数据库（暂时只还没有进行上述兼容性修改操作）
/// </summary>
  [Serializable]
  public class DatabaseInfoNew
  {
    private string _databaseInfoDirectory = "";//db、ngcoef文件保存的绝对路径
    public string DatabaseInfoDirectory
    {
      get { return _databaseInfoDirectory; }
      set { _databaseInfoDirectory = value; }
    }
    /// <summary>
    /// This has no initializer, so it is null until set by a caller or by deserialization.
    /// </summary>
    private string[] _dbFilePaths;//db文件绝对路径
    public string[] DbFilePaths
    {
      get 
      {
        // The getter rewrites the stored array in place and returns that same array. Every read,
        // including XML serialization in SaveProject, changes colons in the file-name part to '-'.
        // For example, "C:\x\a:b.db" becomes "C:\x\a-b.db". The drive colon survives because it
        // comes before the last backslash.
        if (_dbFilePaths != null)
        {
          for (int i = 0; i < _dbFilePaths.Length; i++)
          {
            if (_dbFilePaths[i] != null)
            {
              // Each non-null element must contain a backslash. Otherwise LastIndexOf gives -1 and
              // Substring throws.
              int index = _dbFilePaths[i].LastIndexOf(@"\");
              string frontStr = _dbFilePaths[i].Substring(0, index);
              // endStr starts with the backslash itself, so joining frontStr and endStr restores
              // the full path.
              string endStr = _dbFilePaths[i].Substring(index, _dbFilePaths[i].Length - index);
              if (endStr.Contains(":"))
              {
                endStr = endStr.Replace(':', '-');
                _dbFilePaths[i] = frontStr + endStr;
              }
            }
          }
        }
        return _dbFilePaths; 
      }
      set { _dbFilePaths = value; }
    }
    private string _subAreaCoefPath = "";//ngcoef文件绝对路径
    public string SubAreaCoefPath
    {
      get { return _subAreaCoefPath; }
      set { _subAreaCoefPath = value; }
    }
    private string _allScreenCoefPath = "";//NGCoef文件绝对路径
    public string AllScreenCoefPath
    {
      get { return _allScreenCoefPath; }
      set { _allScreenCoefPath = value; }
    }
  }

    /// <summary>
    /// 将保存和读取的工作放到此处
    /// </summary>
    public class ScreenProject
    {     
        /// <summary>
        /// Overwrites the file at ProjectFilePath, whose folder must already exist. Any exception,
        /// such as a missing folder or denied access, returns false and logs nothing, unlike
        /// ReadProject.
        /// </summary>
        public static bool SaveProject(ProjectInfo projectInfo)
        {
            try
            {
                XmlSerializer xmlSerializer=new XmlSerializer(typeof(ProjectInfo));
                using (TextWriter write=new StreamWriter(projectInfo.ProjectFilePath))
                {
                    xmlSerializer.Serialize(write,projectInfo);
                }
                return true;
            }
            catch 
            {  
                return false;
            }
        }

        /// <summary>
        /// projectInfo is always assigned. When the result is false, it holds either a fresh
        /// default instance or an object rebased only partway, so only the return value tells
        /// success.
        /// </summary>
        public static bool ReadProject(string filePath,out ProjectInfo projectInfo)
        {
            projectInfo = new ProjectInfo();
            string fileDirectory = "";//read取到的文件路径
            try
            {
              // An exception from an unusable path returns false here without a log entry.
              fileDirectory = Path.GetDirectoryName(filePath);
            }
            catch
            {
              return false;
            }
            if (!File.Exists(filePath))
            {
              ErrMessageWrite.OutputErrorString("ReadProject文件不存在！");
              return false;
            }
            try
            {
              using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
              {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectInfo));
                // A root element of another type makes "as" give null, and its first use below then
                // throws into the catch, which logs it and returns false.
                projectInfo = xmlSerializer.Deserialize(fs) as ProjectInfo;
              }

              // Paths stored in the XML are replaced by ones built from where the file is now.
              // Unlike the path constructor, the project folder is the file's own folder, with no
              // extra subfolder named after the project.
              projectInfo.ProjectFilePath = filePath ;
              projectInfo.ProjectDirectory = fileDirectory;
              projectInfo.AreaInfoDirectory = projectInfo.ProjectDirectory + @"\AreaInfo";
              projectInfo.RgbInfoDirectory = projectInfo.ProjectDirectory + @"\RgbInfo";
              projectInfo.TempdataDirectory = projectInfo.ProjectDirectory + @"\Tempdata";             
              // IsUseNewMark comes from the file itself, so the branch follows the layout the
              // project was created with.
              if (!projectInfo.IsUseNewMark)//老项目
              {
                //使存储路径和文件存储路径在同一目录下
                projectInfo.DatabaseInfo.DatabaseInfoDirectory = fileDirectory;
                // Only the file name of the saved path is kept and joined to the folder the
                // project file now sits in, so a moved project still finds its db and ngcoef files.
                projectInfo.DatabaseInfo.DbFilePath = Path.Combine(fileDirectory , Path.GetFileName(projectInfo.DatabaseInfo.DbFilePath));
                projectInfo.DatabaseInfo.NoGapCoefFilePath = Path.Combine(fileDirectory , Path.GetFileName(projectInfo.DatabaseInfo.NoGapCoefFilePath));
              }
              else//新项目
              {                
                // Coefficient files are rebased into Tempdata, keeping only their saved file
                // names. A saved "X\Tempdata\Demo-SubAreaCoefPath.db" becomes
                // "C:\p\Demo\Tempdata\Demo-SubAreaCoefPath.db" for a project file in "C:\p\Demo".
                projectInfo.DatabaseInfoNew.DatabaseInfoDirectory = fileDirectory;
                //Combine之前获得文件名
                projectInfo.DatabaseInfoNew.AllScreenCoefPath = Path.Combine(projectInfo.TempdataDirectory , Path.GetFileName(projectInfo.DatabaseInfoNew.AllScreenCoefPath));
                projectInfo.DatabaseInfoNew.SubAreaCoefPath = Path.Combine(projectInfo.TempdataDirectory , Path.GetFileName(projectInfo.DatabaseInfoNew.SubAreaCoefPath));
                // A null or empty array is left unchanged. Each access goes through the getter, so
                // colons in file names are replaced before the names are extracted.
                if (projectInfo.DatabaseInfoNew.DbFilePaths != null && projectInfo.DatabaseInfoNew.DbFilePaths.Length != 0)
                {
                  // DbFilePaths are rebased onto the project folder itself, not Tempdata. The
                  // writes persist because the getter returns the stored array.
                  for (int i = 0; i < projectInfo.DatabaseInfoNew.DbFilePaths.Length; i++)
                    projectInfo.DatabaseInfoNew.DbFilePaths[i] = Path.Combine(fileDirectory , Path.GetFileName(projectInfo.DatabaseInfoNew.DbFilePaths[i]));
                }
              }
            }
            catch (Exception ex)
            {
              // Only the exception message is logged, with the same prefix whatever step failed.
              ErrMessageWrite.OutputErrorString("ReadProject异常：" + ex.Message);
              return false;
            }            
            return true;
        }

        /// <summary>
        /// 算法调用，根据DBFileType从传入ProjectInfo获得指定对应文件类型的文件路径
        /// </summary>
        /// <param name="type">DBFileType</param>
        /// <param name="project">ProjectInfo</param>
        /// <param name="index">DbFilePaths的序号</param>
        /// <param name="filePath"></param>
        public static void GetFileName(DBFileType type, ProjectInfo project, int index, out string filePath)
        {
          // The preset value keeps filePath assigned for any value outside the three cases, such
          // as a cast integer. index is used only for DbFilePaths. In that case the array must be
          // non-null and index within range, or the access throws. The other types ignore index.
          filePath = project.DatabaseInfoNew.AllScreenCoefPath;
          switch (type)
          {
            case DBFileType.AllScreenCoefPath:
              filePath = project.DatabaseInfoNew.AllScreenCoefPath;
              break;
            case DBFileType.SubAreaCoefPath:
              filePath = project.DatabaseInfoNew.SubAreaCoefPath;
              break;
            case DBFileType.DbFilePaths:
              filePath = project.DatabaseInfoNew.DbFilePaths[index];
              break;
          }
        }
    }

    /// <summary>
    /// Each member selects the DatabaseInfoNew property of the same name in GetFileName.
    /// </summary>
    public enum DBFileType
    {
      /// <summary>
      /// NG系数所有内存
      /// </summary>
      AllScreenCoefPath,
      /// <summary>
      /// NG系数单graphicID
      /// </summary>
      SubAreaCoefPath,
      /// <summary>
      /// 点DB文件
      /// </summary>
      DbFilePaths
    }
}
