/*
 * The one place the device stand-ins (RFID, Franson.BlueTools; the native sdid121XNative does the
 * same in C) take simulated tag reads from: the text file that the environment variable HDC_TAGS
 * names, one tag a line. Each read takes the first line out of the file.
 */
using System;
using System.IO;
using System.Linq;

static class TagFile
{
    /// <summary>The first line of the file, removed from it, or null when there is none.</summary>
    public static string Take()
    {
        string path = Environment.GetEnvironmentVariable("HDC_TAGS");
        lock (typeof(TagFile))
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0)
                return null;
            File.WriteAllLines(path, lines.Skip(1));
            return lines[0].Trim();
        }
    }
}
