/*
 * Static helpers that store and load objects as BinaryFormatter files under
 * Application.persistentDataPath, keyed by file name. Load returns null when the file is missing,
 * cannot be read, or holds another type. ClearFiles removes every file and folder from both the
 * persistent data path and the temporary cache path, ignoring deletions that fail.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using Object = UnityEngine.Object;

public class MySerializer2
{
    public static T Load<T>(string filename) where T : class
    {
        // The file name is appended to the persistent data path with "/", so callers pass a
        // relative name.
        if (File.Exists(Application.persistentDataPath + "/" + filename))
        {
            try
            {
                using (Stream stream = File.OpenRead(Application.persistentDataPath + "/" + filename))
                {
                    // Rewinds the stream to its start before deserializing.
                    stream.Position = 0;

                    BinaryFormatter formatter = new BinaryFormatter();
                    // The "as T" cast yields null when the stored object is not a T, so a type
                    // mismatch looks the same as a missing file.
                    T t = formatter.Deserialize(stream) as T;
                    return t;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        return null;
    }

    public static void Save<T>(string filename, T data) where T : class
    {
        using (Stream stream = File.OpenWrite(Application.persistentDataPath + "/" + filename))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The object graph must be serializable by BinaryFormatter. Save catches nothing, so a
            // serialization or IO error reaches the caller.
            formatter.Serialize(stream, data);
        }
    }

    public static void ClearFiles()
    {
        // Top-level files are removed first, then each folder recursively. Each deletion is tried
        // separately so one locked entry does not stop the rest.
        string[] allFiles = Directory.GetFiles(Application.persistentDataPath);
        foreach (var structure in allFiles)
        {
            try
            {
                File.Delete(structure);
            }
            catch
            {
            }
        }

        string[] folders = Directory.GetDirectories(Application.persistentDataPath);
        foreach (var structure in folders)
        {
            try
            {
                Directory.Delete(structure, true);
            }
            catch
            {
            }
        }

        // The same two passes are repeated for the temporary cache path.
        allFiles = Directory.GetFiles(Application.temporaryCachePath);
        foreach (var structure in allFiles)
        {
            try
            {
                File.Delete(structure);
            }
            catch
            {
            }
        }

        folders = Directory.GetDirectories(Application.temporaryCachePath);
        foreach (var structure in folders)
        {
            try
            {
                Directory.Delete(structure, true);
            }
            catch
            {
            }
        }
    }
}
