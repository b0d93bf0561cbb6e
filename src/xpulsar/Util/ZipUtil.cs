using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
namespace xpulsar.Util
{

    /// <summary>
    /// Extension methods over System.IO.Compression archives that write into an IPulsarFolder
    /// instead of the local file system.
    /// </summary>
    public static class ZipArchiveEx
    {
        // Like the Extract All function, but awaitable. It allows
        // files to be extracted to an arbitrary folder location that need not be anywhere
        // near the location of the archive, and returns the count of entries extracted.
        public static async Task<int> ExtractToFolderAsync(this ZipArchive archive, IPulsarFolder folder, IDictionary<string, string> renamings = null)
        {
            int count = 0;
            
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                using (Stream entryStream = entry.Open())
                {
                    string strEntryFullName = entry.FullName;
                    // TryGetValue sets the name to null when the key is absent, so the next line
                    // falls back to the original entry name. A mapping to an empty string also
                    // falls back.
                    if (renamings != null) renamings.TryGetValue(strEntryFullName, out strEntryFullName);
                    if (string.IsNullOrEmpty(strEntryFullName)) strEntryFullName = entry.FullName;
                    // Rooted names and names containing ".." would land outside the destination
                    // folder, so they are skipped and not counted.
                    if (!IsRelativeEntryPath(strEntryFullName))
                    {
                        log.Warn("Skipping entry outside destination folder: " + strEntryFullName);
                        continue;
                    }
                    IPulsarStorageItem newItem = await folder.CreatePathAsync(strEntryFullName, CollisionOption.ReplaceExisting, CollisionOption.OpenIfExists, entryStream);
                    if (newItem != null) log.Debug("Inflating: " + newItem.path);
                    // This counts every entry handed to CreatePathAsync, even when it returns
                    // null, so the count is entries attempted rather than items created.
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Checks for both separators because zip entry names may use '/' or '\' regardless of
        /// platform. For example "a/../b" is rejected, but "a/..b" is accepted.
        /// </summary>
        private static bool IsRelativeEntryPath(string path)
        {
            if (Path.IsPathRooted(path) || path.StartsWith("/") || path.StartsWith("\\")) return false;
            foreach (string part in path.Split('/', '\\'))
            {
                if (part == "..") return false;
            }
            return true;
        }
    }
    public static class ZipUtil
    {
        /// <summary>
        /// Both constants are compared as little-endian integers read from the first bytes of the
        /// data.
        /// </summary>
        private const int ZIP_LEAD_BYTES = 0x04034B50;
        private const UInt16 GZIP_LEAD_BYTES = 0x8B1F;
        private static bool IsPkZipCompressedData(byte[] data)
        {
            // Needs at least 4 bytes for ToInt32; shorter or null input is never treated as zip
            // data.
            return (data != null && data.Length >= 4 && BitConverter.ToInt32(data, 0).Equals(ZIP_LEAD_BYTES));
        }
        internal static bool IsGZipCompressedData(byte[] data)
        {
            // Needs at least 2 bytes for ToUInt16.
            if (data == null || data.Length < 2) return false;
            else if (BitConverter.ToUInt16(data, 0) == GZIP_LEAD_BYTES) return true;
            return false;
        }
        public static bool IsCompressedData(byte[] data)
        {
            return IsPkZipCompressedData(data) || IsGZipCompressedData(data);
        }
        // Extract the source zip folder from the user file system to the destination pulsar folder
        // The 3rd argument is a dictionary of renaming instructions for the incoming file paths, it may be null
        public static async Task<bool> UnzipFileAtPath(string filePath, IPulsarFolder destinationFolder, IDictionary<string, string> renamings = null)
        {
            using (xpulsar.Util.ErrorUtil.MethodTraceScope())
            {
                using (Stream fstream = await FileUtil.GetFileStreamFromPathAsync(filePath))
                {
                    try
                    {
                        // Construction throws InvalidDataException on a non-zip stream, which the
                        // first catch handles.
                        ZipArchive zipArchive = new ZipArchive(fstream);
                        int totalFilesAdded = await zipArchive.ExtractToFolderAsync(destinationFolder, renamings);
                        // An archive whose entries were all skipped or that had no entries reports
                        // false, the same as a failure.
                        return totalFilesAdded > 0;
                    }
                    catch (InvalidDataException ide)
                    {
                        // Every exception is logged and swallowed, and the method then returns
                        // false.
                        log.Error(string.Format("UnzipFileAtPath: File format invalid! ({0}) : {1}", filePath, ide));
                    }
                    catch (Exception e)
                    {
                        log.Error(string.Format("UnzipFileAtPath: invalid or missing argument : {0}", e));
                    }
                }
            }
            return false;
        }
        // Zip files into a zip file at a given folder destination.
        // As with unzip this operates on 2 different file systems.
        // The source files are where we designate our pulsar doc cache to be located
        // The zip file we create can be in any place, which was in practice an android cache directory
        public static async Task<IPulsarFile> ZipFilesToPath(IList<string> filePathsToInclude, IPulsarFolder destFolder, string zipFileName)
        {
            IPulsarFile destZipFile = null;
            // The checks run in order and only the first failing one is logged; in every such case
            // null is returned.
            if (filePathsToInclude == null || filePathsToInclude.Count == 0)
                log.Error("ZipFilesToPath: No files specified");
            else if (destFolder == null)
                log.Error("ZipFilesToPath: Destination folder is null!");
            else if (string.IsNullOrWhiteSpace(zipFileName))
                log.Error("ZipFilesToPath: Zip file name is empty!");
            else
            {

                // Create the zip file at the specified destination
                destZipFile = await destFolder.CreateFileAsync(zipFileName, CollisionOption.ReplaceExisting);

                if (destZipFile == null)
                    log.Error("ZipFilesToPath: Could not create zipfile : [" + destFolder.path + FileUtil.PATH_SEP + zipFileName + "]");
                else
                {
                    using (Stream outStream = await destZipFile.OpenAsync())
                    {
                        if (outStream == null)
                        {
                            log.Error("ZipFilesToPath: Could not create outstream");
                            // The created file is still returned here, even though nothing was
                            // written to it.
                            return destZipFile;
                        }
                        using (ZipArchive zarchive = new ZipArchive(outStream, ZipArchiveMode.Create, false))
                        {
                            // for each file path successfully staged, add it to zip archive
                            foreach (string filePath in filePathsToInclude)
                            {
                                // Blank paths and files that cannot be staged are skipped, so the
                                // archive may hold fewer entries than requested paths.
                                if (string.IsNullOrWhiteSpace(filePath))
                                {
                                    log.Error("ZipFilesToPath: ignoring empty path");
                                    continue;
                                }
                                IPulsarFile stagedFile = await FileUtil.FS.StageFile(filePath, "ZipCache");
                                if (stagedFile == null)
                                {
                                    log.Error("ZipFilesToPath: Could not add file to archive : " + filePath);
                                    continue;
                                }
                                using (Stream fileToCompressStream = await stagedFile.OpenForReadAsync())
                                using (BinaryReader myfilereader = new BinaryReader(fileToCompressStream))
                                {
                                    // Well we want a platform independent way of identifying the files
                                    // so, well, just use the file name
                                    string name = Path.GetFileName(filePath);

                                    // Get the new interface to put in our file object...
                                    ZipArchiveEntry newEntry = zarchive.CreateEntry(name);
                                    using (Stream stm = newEntry.Open())
                                    { 
                                        // Copies in 4096-byte chunks until Read returns 0 at end
                                        // of stream.
                                        byte[] buf = new byte[4096];
                                        int count = 0;
                                        using (BinaryWriter writer = new BinaryWriter(stm))
                                        {
                                            while ((count=myfilereader.Read(buf,0,4096))>0)
                                            {
                                                writer.Write(buf, 0, count);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            return destZipFile;
        }
    }

}
