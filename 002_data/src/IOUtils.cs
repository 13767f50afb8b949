using System.IO;
using System.Text;

public static class IOUtils
{
    /// <summary>
    /// Creates the folder the file path points into (and any folders above it), so the file can be
    /// written; an existing folder is left as it is.
    /// </summary>
    public static void EnsureParentDirectory(string filePath)
    {
        string directory = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }

    /// <summary>
    /// Adds text as one line at the end of the file, creating the file when it is missing. The
    /// folder must exist (see EnsureParentDirectory).
    /// </summary>
    public static void WriteToUTF8FileByAppending(string text, string filePath)
    {
        using (StreamWriter writer = new StreamWriter(filePath, true, Encoding.UTF8))
        {
            writer.WriteLine(text);
        }
    }
}
