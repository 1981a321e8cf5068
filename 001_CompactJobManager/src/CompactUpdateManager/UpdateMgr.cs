/*
 * Holds version data used by the update logic. ModuleVersion stores a name and three numbers, and
 * UpdateInfo describes an available update. UpdateMgr reduces a module's current version to an
 * integer hash. String constants name the states of the last update.
 */
using System;

namespace CompactUpdateManager
{
	public class UpdateMgr
	{
		/*
		 * Attributes
		 */
		public const string _lastUpdateTodo = "LastUpdateTODO";
		public const string _lastUpdateDone = "LastUpdateDONE";
		public const string _lastUpdateFailed = "LastUpdateFAILED";
		/*
		 * Methods public static
		 */
		public static int GetMobileVersionHashCode(IUpdatable toUpdate)
		{
			// Only the current version of toUpdate is hashed. The one-element array keeps the loop
			// form.
			ModuleVersion[] modVS = new ModuleVersion[]{toUpdate.GetCurrentVersion()};
			string hashOfVersions = "";
			foreach (ModuleVersion mv in modVS)
			{
                // The parts are joined without separators. "core" with 2, 1, 7 gives "core217".
                // Versions whose digits run together the same way, such as 2.17.0 and 21.7.0, give
                // the same text and so the same hash.
                hashOfVersions += Convert.ToString(mv.Name);
                hashOfVersions += Convert.ToString(mv.Major);
                hashOfVersions += Convert.ToString(mv.Minor);
                hashOfVersions += Convert.ToString(mv.Build);
			}
			return hashOfVersions.GetHashCode();
		}
	}

	public class ModuleVersion
	{
        #region Attributs
        private string _name;
		private int _maj;
		private int _min;
		private int _bld;
        #endregion

        #region Constructeur
        /// <summary>
        /// The default version has an empty name and zeros for all three numbers.
        /// </summary>
        public ModuleVersion()
		{
			_name = "";
			_maj = 0;
			_min = 0;
			_bld = 0;
		}
		public ModuleVersion(string name, int major, int minor, int build)
		{
			_name = name;
			_maj = major;
			_min = minor;
			_bld = build;
		}
        #endregion

        #region Methodes
        #region Properties
        public string Name
		{
			get{return _name;}
			set{_name = value;}
		}
		public int Major
		{
			get{return _maj;}
			set{_maj = value;}
		}
		public int Minor
		{
			get{return _min;}
			set{_min = value;}
		}
		public int Build
		{
			get{return _bld;}
			set{_bld = value;}
		}
		#endregion
		#region Methods public
		/// <summary>
		/// All four parts must match, including Name, whereas ToString leaves Name out.
		/// </summary>
		public bool IsEqual(ModuleVersion mv)
		{
			return mv.Name == _name && mv.Major == _maj && mv.Minor == _min && mv.Build == _bld;
		}
		/// <summary>
		/// "major.minor.build"; Name is not included, e.g. 2.1.7.
		/// </summary>
		public override string ToString()
		{
			return _maj + "." + _min + "." + _bld;
		}
		#endregion
		#endregion
	}

	// Classe de stockage d'info sur une MAJ disponible
	public class UpdateInfo
	{
        #region Attributs
        private string _url;
		private string _path;
		private string _exe;
		private bool _isAvailable;
		private int _newVersionMajor;
		private int _newVersionMinor;
		private int _newVersionBuild;
		private bool _rebootNeeded;
        #endregion

        #region Constructeur
        /// <summary>
        /// The default is not available, with empty strings, version 0.0.0 and no reboot needed.
        /// </summary>
        public UpdateInfo()
		{
			_url = "";
			_path = "";
			_exe = "";
			_isAvailable = false;
			_newVersionMajor = 0;
			_newVersionMinor = 0;
			_newVersionBuild = 0;
			_rebootNeeded = false;
		}
		/// <summary>
		/// Copies Major, Minor and Build from newVersion and drops Revision. A Version made from
		/// only two numbers has Build -1, which is stored unchanged.
		/// </summary>
		public UpdateInfo(string url, string path, string exe, bool isAvailable, Version newVersion, bool rebootNeeded)
		{
			_url = url;
			_path = path;
			_exe = exe;
			_isAvailable = isAvailable;
			_newVersionMajor = newVersion.Major;
			_newVersionMinor = newVersion.Minor;
			_newVersionBuild = newVersion.Build;
			_rebootNeeded = rebootNeeded;
		}
        #endregion

        #region Methodes public
        public string Url
		{
			get{return _url;}
			set{_url = value;}
		}
		public string Path
		{
			get{return _path;}
			set{_path = value;}
		}
		public string Exe
		{
			get{return _exe;}
			set{_exe = value;}
		}
		public bool IsAvailable
		{
			get{return _isAvailable;}
			set{_isAvailable = value;}
		}
		public int NewVersionMajor
		{
			get{return _newVersionMajor;}
			set{_newVersionMajor = value;}
		}
		public int NewVersionMinor
		{
			get{return _newVersionMinor;}
			set{_newVersionMinor = value;}
		}
		public int NewVersionBuild
		{
			get{return _newVersionBuild;}
			set{_newVersionBuild = value;}
		}
		public bool RebootNeeded
		{
			get{return _rebootNeeded;}
			set{_rebootNeeded = value;}
		}
        #endregion
    }
}
