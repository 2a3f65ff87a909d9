// Stand-in for the lzip zip plugin (global class lzip), on System.IO.Compression: mods come as zip archives.
// The calls answer 1 when done and -1 when the archive or the entry is not there.
using System.IO;
using System.IO.Compression;

#pragma warning disable CS8981 // the plugin's own lower-case name
public static class lzip
{
    /// <summary>Extracts every entry of the archive under outPath, overwriting; progress[0] gets the count of entries.</summary>
    public static int decompress_File(string zipArchive, string outPath, int[] progress, byte[] fileBuffer, int[] entryProgress, string password)
    {
        if (!File.Exists(zipArchive))
            return -1;
        using (ZipArchive archive = ZipFile.OpenRead(zipArchive))
        {
            archive.ExtractToDirectory(outPath, true);
            if (progress != null && progress.Length > 0)
                progress[0] = archive.Entries.Count;
        }
        return 1;
    }

    public static bool entryExists(string zipArchive, string entry, byte[] fileBuffer)
    {
        if (!File.Exists(zipArchive))
            return false;
        using (ZipArchive archive = ZipFile.OpenRead(zipArchive))
            return archive.GetEntry(entry) != null;
    }

    /// <summary>Writes the named entry of the archive to outFile.</summary>
    public static int extract_entry(string zipArchive, string entry, string outFile, byte[] fileBuffer, int[] progress, string password)
    {
        if (!File.Exists(zipArchive))
            return -1;
        using (ZipArchive archive = ZipFile.OpenRead(zipArchive))
        {
            ZipArchiveEntry found = archive.GetEntry(entry);
            if (found == null)
                return -1;
            found.ExtractToFile(outFile, true);
        }
        return 1;
    }
}
