/*
 * Thin file helpers over System.IO for the game's local files (cached bundles, chat records,
 * voice clips, saved pictures, log files and the editor's data files). GetFileNames returns full
 * paths, optionally filtered by a pattern and searching sub folders. Save reports whether the
 * bytes were written.
 */
using System;
using System.IO;
using System.Text;

public class FileTools
{
    public static bool IsExistFile(string path)
    {
        return File.Exists(path);
    }

    public static bool IsExistDirectory(string path)
    {
        return Directory.Exists(path);
    }

    public static void CreateDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static void CreateFile(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static bool Save(string path, byte[] bytes)
    {
        try
        {
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static byte[] FileToBytes(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static string FileToString(string path)
    {
        return FileToString(path, Encoding.UTF8);
    }

    public static string FileToString(string path, Encoding encoding)
    {
        return File.ReadAllText(path, encoding);
    }

    public static string[] GetFileNames(string path)
    {
        return Directory.GetFiles(path);
    }

    public static string[] GetFileNames(string path, string pattern, bool searchChild)
    {
        return Directory.GetFiles(path, pattern, searchChild ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
    }
}
