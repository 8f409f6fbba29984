/*
 * Reads each save file at most once: Read keeps one DCFileData per full path, so later reads
 * return the same object. Changes to its body stay in memory until writeCacheFile writes the
 * cached body back. A missing file gives a new UserData that is cached but not written. The public
 * methods use persistentDataPath and the inner ones internalPath; while internalPath is unset,
 * both name the same file and share one cache entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Named save files (BinaryFormatter, not encrypted) under a root folder, cached by full path.
/// A file that does not exist reads as a new UserData.
/// </summary>
public class DCFileManager
{
    static string innerPath;
    static Dictionary<string, DCFileData> cache = new Dictionary<string, DCFileData>();

    // The Android internal storage; persistentDataPath unless set otherwise.
    public static string internalPath
    {
        // The fallback is checked on every read, so setting the value to null brings back
        // persistentDataPath.
        get { return innerPath ?? Application.persistentDataPath; }
        set { innerPath = value; }
    }

    static string FilePath(string root, string name)
    {
        return root + "/" + DCConst.resourceFileDataPath + name + DCConst.fileExtString;
    }

    static DCFileData Read(string path)
    {
        DCFileData data;
        if (!cache.TryGetValue(path, out data))
        {
            data = new DCFileData();
            // The file is deserialized to whatever type it holds, so callers cast FileBody.
            data.FileBody = File.Exists(path) ? ByteArrayToObject<object>(File.ReadAllBytes(path)) : new UserData();
            cache[path] = data;
        }
        return data;
    }

    static void Write(string path, object body)
    {
        // Creates any missing folders on the path before writing; WriteAllBytes replaces an
        // existing file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, ToByteArray(body));
    }

    public static object readFileBody(string name)
    {
        return getFileData(name).FileBody;
    }

    public static DCFileData getFileData(string name)
    {
        return Read(FilePath(Application.persistentDataPath, name));
    }

    public static void writeCacheFile(string name)
    {
        string path = FilePath(Application.persistentDataPath, name);
        Write(path, Read(path).FileBody);
    }

    public static object readInnerFileBody(string name)
    {
        return Read(FilePath(internalPath, name)).FileBody;
    }

    // Puts a new save in place of the internal file.
    public static void writeInitInnerFile(string name)
    {
        string path = FilePath(internalPath, name);
        DCFileData data = Read(path);
        // The cached body is replaced too, so later reads of this path see the fresh save and not
        // the old one.
        data.FileBody = new UserData();
        Write(path, data.FileBody);
    }

    public static byte[] ToByteArray<T>(T obj)
    {
        using (var stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    public static T ByteArrayToObject<T>(byte[] bytes)
    {
        using (var stream = new MemoryStream(bytes))
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }
}

public class DCFileData
{
    public object FileBody;
}
