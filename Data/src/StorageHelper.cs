/*
 * Buffers text files under Application.persistentDataPath in a static memory cache. A coroutine,
 * started on Core.Game by the first WriteFile, flushes them to disk. WriteFile creates missing
 * directories at once and records the latest data for each path. ReadFile checks the cache before
 * disk, so it sees writes that are not flushed yet. The coroutine writes one path per pass and
 * retries a failed write after 2 s. ClearCache wipes PlayerPrefs, the cache, the queue and the
 * storage folder, keeping only EditorUserId.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class StorageHelper {
	
	private class FileData {
		public string Data;
		public bool Backup;
	}
	
	/// <summary>
	/// Becomes true once the coroutine has started and is never reset, even by ClearCache.
	/// </summary>
	private static bool _writeCoroutine = false;
	private static readonly Dictionary<string, FileData> _memoryCache = new Dictionary<string, FileData>();
	/// <summary>
	/// Holds the paths waiting to be written, with no duplicates. The coroutine takes them from the
	/// end.
	/// </summary>
	private static readonly List<string> _filesToWrite = new List<string>();
	
	public static void WriteFile(string name, string data, bool backupFlag = false) {
		var path = new List<string> {Application.persistentDataPath};
		// For example, "a/b.txt" becomes the segments [persistentDataPath, "a", "b.txt"].
		name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
		path.AddRange(name.Split(Path.DirectorySeparatorChar));
		
		if (!_writeCoroutine) {
			_writeCoroutine = true;
			Core.Game.StartCoroutine(WriteFileCoroutine());
		}
		
		var fullPath = string.Empty;
		// Joins the segments one at a time and creates each missing directory. The last segment is
		// the file name, so the loop stops before creating it.
		for( int i = 0, n = path.Count; i < n; ++i ) {
			fullPath = string.IsNullOrEmpty(fullPath) ? path[i] : Path.Combine(fullPath, path[i]);
			if( i == n - 1 ) {
				break;
			}
			if (Directory.Exists(fullPath)) {
				continue;
			}
			Directory.CreateDirectory(fullPath);
		}
		var fileData = new FileData() {
			Data = data,
			Backup = backupFlag
		};
		// A second write to the same path before the flush replaces the data, and the path stays
		// queued once. Entries stay cached after flushing until ClearCache.
		_memoryCache[fullPath] = fileData;
		if (!_filesToWrite.Contains(fullPath)) {
			_filesToWrite.Add(fullPath);
		}
	}

	public static string ReadFile(string name) {
		name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
		var fullPath = Path.Combine(Application.persistentDataPath, name);
		// For a normalized name this key matches the one WriteFile builds, so cached data takes
		// precedence over disk.
		if( _memoryCache.ContainsKey(fullPath) ) {
			return _memoryCache[fullPath].Data;
		}
		try {
			return File.Exists(fullPath) ? File.ReadAllText(fullPath) : null;
		} catch (System.Exception e) {
			Core.LogError("StorageHelper.ReadFile: Failed to read file: '{0}', exception:\n{1}", fullPath, e);
			return null;
		}
	}

	public static bool FileExists(string name)
	{
		name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
		var fullPath = Path.Combine(Application.persistentDataPath, name);
		// Checks only the disk, so a file that is written but not yet flushed reports false.
		return File.Exists(fullPath);
	}
	
	public static void ClearCache() {
		// Saved here because DeleteAll below erases it, and it is restored at the end.
		var userId = PlayerPrefs.GetString("EditorUserId");
		
		Caching.CleanCache();
		PlayerPrefs.DeleteAll();
		_memoryCache.Clear();
		_filesToWrite.Clear();

		try {
			var files = Directory.GetFiles(Application.persistentDataPath);
			foreach (var file in files) {
				File.Delete(file);
			}
			var directories = Directory.GetDirectories(Application.persistentDataPath);
			foreach (var directory in directories) {
				Directory.Delete(directory, true);
			}
		} catch (System.Exception e) {
			Debug.LogWarning("ClearCache: exception:\n" + e + "\n");
		}
		
		try {
			Directory.Delete(Application.persistentDataPath, true);
		} catch (System.Exception e) {
			Debug.LogWarning("ClearCache: exception:\n" + e + "\n");
		}
		
		PlayerPrefs.SetString("EditorUserId", userId);
		PlayerPrefs.Save();
	}

	private static IEnumerator WriteFileCoroutine() {
		// Waits one frame before the write loop starts.
		yield return null;
		while(true) {
			yield return new WaitForSeconds(0.2f);
			if (_filesToWrite.Count == 0) {
				continue;
			}
			var path = _filesToWrite[_filesToWrite.Count - 1];
			if( !_memoryCache.ContainsKey(path) ) {
				continue;
			}
			var fileData = _memoryCache[path];
			
			try {
				// OpenWrite does not truncate, so the file is deleted first. Otherwise shorter new
				// data would leave old bytes at the end.
				if( File.Exists(path) ) {
					File.Delete(path);
				}
			} catch (System.Exception e) {
				Core.LogError("StorageHelper.WriteFile: Failed to delete file: '{0}', exception:\n{1}", path, e);
				// If the delete fails, the path is dropped from the queue without being written.
				_filesToWrite.RemoveAt(_filesToWrite.Count - 1);
				continue;
			}

			bool exception = false;
			try {
				var file = File.OpenWrite(path);
				var b = Encoding.UTF8.GetBytes(fileData.Data);
				file.Write(b, 0, b.Length);
				file.Flush();
				file.Close();
				file.Dispose();
			} catch( System.Exception e ) {
				Core.LogError("StorageHelper.WriteFile: Failed to write file: '{0}', exception:\n{1}", path, e);
				// The path stays queued, so after the 2 s pause below the same write is tried
				// again.
				Core.GCCollect();
				exception = true;
			}
			
			if (!exception) {
				_filesToWrite.RemoveAt(_filesToWrite.Count - 1);
			}

			yield return new WaitForSeconds(exception ? 2 : 0.5f);
		}
	}
}
