/*
 * Declares the file-access contract the shared code works against: two root folders, text read and
 * write by file name, downloads as text or as a stream, and a staging area keyed by folder name
 * where files are written, copied and cleared. Path-based lookups turn strings into IPulsarFolder
 * and IPulsarFile objects, local paths, URLs or streams, and the launch members hand a file to
 * another application. All I/O members are awaitable except the two folder properties, the
 * separator, the null checks, the base-path query, the pictures library and the special-folder
 * resolver.
 */
using System;
using Android.Content;
using System.Threading.Tasks;
using System.IO;
using PCLStorage;
using Xamarin.Forms;
using xpulsar.Droid;

namespace xpulsar
{
    public interface IFileService
    {
        IPulsarFolder InstalledFolder { get; }

        IPulsarFolder BaseStorageFolder { get; }

        string PATH_SEP { get; }

        bool isNullFile(IPulsarFile file);
        bool isNullFolder(IPulsarFolder folder);

        Task WriteAsync(string filename, string content);

        Task<string> ReadAsync(string filename);

        Task<string> DownloadAsText(string uri);

        Task<Stream> DownloadAsStream(string uri);

        string GetBasePath(bool useStoragePath);

        /// <summary>
        /// The byte[] and string overloads share a name and a return type, so the compiler picks
        /// one by the type of content.
        /// </summary>
        Task<IPulsarFile> WriteStageFile(string filename, byte[] content, string stagingfoldername);

        Task<IPulsarFile> WriteStageFile(string filename, string content, string stagingfoldername);

        // note, this function can throw a variety of exceptions that need to be gracefully handled
        Task<IPulsarFile> StageFile(string filePath, string stagingfoldername);

        Task ClearStageCache(string stagingfoldername);

        Task<IPulsarFolder> GetStageFolder(string stagingfoldername);

        Task<Stream> OpenAsset(string assetName);

        IPulsarFolder UserPicturesLibrary();
        
        /// <summary>
        /// Reports success as a bool and hands the matched folder back through specialFolder. path
        /// is passed by ref, so the call may change the caller's string.
        /// </summary>
        bool ResolveSpecialUserFolder(out IPulsarFolder specialFolder, ref string path);

        Task<IPulsarFolder> GetFolderFromPathAsync(string path);

        Task<IPulsarFile> GetFileFromPathAsync(string path);

        /// <summary>
        /// isDirectory defaults to false in both path helpers, so a caller resolving a folder must
        /// pass true explicitly.
        /// </summary>
        Task<string> GetLocalFullPathFromPathAsync(string path, bool isDirectory = false);

        Task<string> GetLocalURLFromPathAsync(string path, bool isDirectory = false);

        Task<Stream> GetFileStreamFromPathAsync(string filePath);

        // Returns false if no application can handle such a file
        Task<bool> LaunchFile(IPulsarFile file);
        /// <summary>
        /// Overload of the IPulsarFile launcher that takes a path string; it returns the same
        /// awaitable bool.
        /// </summary>
        Task<bool> LaunchFile(string path);

        Task<Stream> OpenFileStreamAsync(IPulsarFile file);

        Task<Stream> GetStreamFromAssetAsync(string filePath);

        Task<IPulsarFile> GetFileFromAppUriAsync(Uri fileUri);

        // returns a string encoding of the file content
        Task<string> ReadFile(IPulsarFile f);

        Task<string> CopyAsset(string resourceName, IPulsarFolder destfolder);

        Task CopyFile(string sourceFileName, IPulsarFolder destFolder);

        Task<bool> DeleteFileAsync(string filePath);
    }
}
