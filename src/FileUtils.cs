/*
 * Resolves file names to paths in two separate ways, as a singleton that Lua reaches through
 * LuaInstance. FullPathForFilename tries each entry of an ordered search-path list and caches each
 * hit. GetFullPathForFilename instead looks names up in a per-folder index that GetPathFileInfo
 * builds from a recursive directory scan on first use and then keeps for good.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SLua;

/// 文件操作类.

[CustomLuaClass]
public class FileUtils : Singleton<FileUtils>
{
    public static FileUtils LuaInstance()
    {
        return Singleton<FileUtils>.Instance;
    }

#region members

	private AssetBundle _assetBundle;
    private ArrayList _searchPathArray = new ArrayList();
    /// <summary>
    /// Maps a requested name to its resolved path. Only hits are stored, so misses scan the search
    /// paths again on each call.
    /// </summary>
    private Dictionary<string, string> _fullPathCache = new Dictionary<string, string>();

    /// <summary>
    /// Maps a search folder to an index, keyed by the result of
    /// CSharpUtils.RemoveRelativePathAndExtension, of every matching lowercase project-relative
    /// path.
    /// </summary>
    Dictionary<string, Dictionary<string, List<string>>> m_searchPathCache = new Dictionary<string, Dictionary<string, List<string>>>();

    public static string DefaultResRootPath
    {
        get { return defaultResRootPath; }
        set { defaultResRootPath = value; }
    }
    protected static string defaultResRootPath = CSharpUtils.CacheDataPath;
#endregion

#region public methods

	/// <summary>
	/// Clears only the search-path cache. The directory index in m_searchPathCache is kept.
	/// </summary>
	public void PurgeCachedEntries()
    {
        _fullPathCache.Clear();
    }

	/// 获取全路径.
    public string FullPathForFilename(string filename)
    {
        string fullpath = string.Empty;

        // An empty name returns an empty string. A null name throws here.
        if (filename.Length > 0)
        {
            // An absolute name is returned without checking that it exists.
            if (IsAbsolutePath(filename))
            {
                return filename;
            }

            // Already Cached ?
            if (_fullPathCache.TryGetValue(filename, out fullpath))
            {
                return fullpath;
            }

			// The first search path holding the file wins, which is why AddSearchPath can insert
			// at the front.
			foreach(string item in _searchPathArray) {

				if(item.EndsWith("/")) {
					fullpath = item + filename;
				}
				else {
					fullpath = item + "/" + filename;
				}

				if (IsFileExist(fullpath))
                {
					_fullPathCache.Add(filename, fullpath);
					return fullpath;
				}
			}
        }

        return string.Empty;
    }
    
	/// 添加搜索路径.
    public void AddSearchPath(string path, bool front = false)
    {
        string tempPath = string.Empty;

        // The root and the path are joined with no separator, so the root must end in '/' for the
        // result to be a valid folder.
        if (!IsAbsolutePath(path))
        {
            tempPath = DefaultResRootPath;
        }

        string searchpath = tempPath + path;

        if (front)
        {
            _searchPathArray.Insert(0,searchpath);
        }
        else
        {
            _searchPathArray.Add(searchpath);
        }
    }

	/// 获取搜索路径.
    public ArrayList GetSearchPath()
    {
        // Returns the live list, so changes made by the caller change the lookup order.
        return _searchPathArray;
    }

	/// 获取可写路径.
	public string GetWritablePath()
    {
        return CSharpUtils.CacheDataPath;
    }

	/// 文件是否存在.
    public bool IsFileExist( string filepath)
    {
		return File.Exists(filepath);
    }

	/// 绝对路径?
    public bool IsAbsolutePath(string path)
    {
		// Only a leading '/' counts as absolute, so a Windows drive path is treated as relative.
		return path.StartsWith("/");
    }

    /// 获取file的全路径
    public string GetFullPathForFilename(string fileName, string searchPath = "Assets/AbRes/")
    {
        // Lowercased to match the index keys, which are built from lowercased paths.
        fileName = fileName.ToLower();
        string resFileName = CSharpUtils.RemoveRelativePathAndExtension(fileName);

        var pathFileInfo = GetPathFileInfo(searchPath);
        // A single match returns its path. Duplicates log every candidate and return null, and a
        // missing name also returns null.
        if (pathFileInfo.ContainsKey(resFileName))
        {
            if (pathFileInfo[resFileName].Count == 1)
            {
                return pathFileInfo[resFileName][0];
            }
            else
            {
                Debug.LogError("Name repeat:  " + searchPath + "" + fileName);
                for (int i = 0; i < pathFileInfo[resFileName].Count; i++)
                {
                    Debug.LogError(i + ":  " + pathFileInfo[resFileName][i]);
                }
                return null;
            }
        }
        else
        {
            Debug.LogError("Not find:  " + searchPath + "  " + fileName);
            return null;
        }
    }
    
    Dictionary<string, List<string>> GetPathFileInfo(string searchPath)
    {
        if (!m_searchPathCache.ContainsKey(searchPath))
        {
            Dictionary<string, List<string>> fileInfo = new Dictionary<string, List<string>>();
            DirectoryInfo folder = new DirectoryInfo(searchPath);
            // Only files inside subfolders are indexed, so files lying directly in searchPath are
            // never found.
            DirectoryInfo[] subFolder = folder.GetDirectories();
            
            foreach (DirectoryInfo item in subFolder)
            {
                FileInfo[] files = item.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (FileInfo itemFile in files)
                {
                    string fileFullName = itemFile.FullName;
                    // Cuts the absolute path at its first folder named "Assets" to give a
                    // project-relative path, then turns backslashes into slashes.
                    int index = fileFullName.IndexOf(Path.DirectorySeparatorChar + "Assets" + Path.DirectorySeparatorChar) + 1;
                    fileFullName = fileFullName.Remove(0, index);
                    fileFullName = fileFullName.Replace('\\', '/');
                    fileFullName = fileFullName.ToLower();
                    // The tests match these substrings anywhere in the path, folder names
                    // included.
                    if (!fileFullName.Contains(".meta") && !fileFullName.Contains(".tpsheet") && !fileFullName.Contains(".lua") && !fileFullName.Contains(".ds_store"))
                    {
                        string relativeName = CSharpUtils.RemoveRelativePathAndExtension(fileFullName);
                        if (!fileInfo.ContainsKey(relativeName))
                        {
                            List<string> resFullPath = new List<string>();
                            fileInfo.Add(relativeName, resFullPath);
                        }
                        fileInfo[relativeName].Add(fileFullName);
                    }
                }
            }
            // Stored for good, so files added or removed later are not seen for this searchPath.
            m_searchPathCache.Add(searchPath, fileInfo);
        }
        return m_searchPathCache[searchPath];
    }

#endregion
}
