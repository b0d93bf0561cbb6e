/*
 * Declares the storage abstraction behind IFileService. Files and folders share a path and a name.
 * Files offer awaitable text and byte reads, writes, appends, streams, copy, delete and rename.
 * Folders list, get, create and delete their children.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace xpulsar {
    public interface IPulsarStorageItem {
        string path { get; }

        string name { get; }
    }

    public interface IPulsarFile : IPulsarStorageItem {
        Task<string> ReadAllTextAsync();
        Task AppendAllTextAsync(string source);
        Task WriteAllTextAsync(string source);
        Task AppendAllDataAsync(byte[] bytes);
        Task WriteAllDataAsync(byte[] bytes);
        Task<Stream> OpenAsync();
        Task<Stream> OpenForReadAsync();
        Task<byte[]> ReadAllDataAsync();
        /// <summary>
        /// The collision option defaults to CollisionOption.ReplaceExisting, so a copy overwrites a
        /// file of the same name unless the caller passes another option.
        /// </summary>
        Task<IPulsarFile> CopyAsync(IPulsarFolder destination, string newName = null, CollisionOption collisionOption = CollisionOption.ReplaceExisting);
        Task DeleteAsync();
        Task RenameAsync(string desiredName);
    }

    public interface IPulsarFolder : IPulsarStorageItem {
        Task<List<string>> GetFileNamesAsync();
        Task<List<IPulsarFile>> GetFilesAsync();
        Task<List<IPulsarFolder>> GetFoldersAsync();
        /// <summary>
        /// Has a separate member from DeleteAsync; this one takes no arguments, like DeleteAsync.
        /// </summary>
        Task DeleteOnlyFilesAsync();
        Task DeleteAsync();
        Task<IPulsarFile> GetFileAsync(string filename);
        Task<IPulsarFile> CreateFileAsync(string filename, CollisionOption option);
        Task<IPulsarFile> CreateFileAsync(string filename, CollisionOption option, Stream contentStream);
        Task<IPulsarFolder> GetFolderAsync(string foldername);
        Task<IPulsarFolder> CreateFolderAsync(string foldername, CollisionOption option);
        /// <summary>
        /// Takes separate collision options for files and for folders, and an optional data stream.
        /// It returns the base IPulsarStorageItem, so callers need a cast to reach file or folder
        /// members.
        /// </summary>
        Task<IPulsarStorageItem> CreatePathAsync(string fileLocation, CollisionOption fileCollisionOption, CollisionOption folderCollisionOption, Stream dataStream = null);
    }
}
