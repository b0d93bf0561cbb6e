// Stand-in for PCLStorage: files and folders on the real file system (System.IO).
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace PCLStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>What to do when a file or folder of that name already exists.</summary>
    public enum CreationCollisionOption
    {
        GenerateUniqueName = 0,
        ReplaceExisting = 1,
        FailIfExists = 2,
        OpenIfExists = 3,
    }

    public enum NameCollisionOption
    {
        GenerateUniqueName = 0,
        ReplaceExisting = 1,
        FailIfExists = 2,
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
        Task RenameAsync(string newName, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// The app's storage. LocalStorage is the app's files folder: Environment.SpecialFolder.Personal,
    /// as for the Android part (on Linux $HOME/Documents, or $XDG_DOCUMENTS_DIR).
    /// </summary>
    public sealed class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        FileSystem()
        {
        }

        public IFolder LocalStorage => new FileSystemFolder(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create));

        /// <summary>The file at that path, or null when there is none.</summary>
        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default)
        {
            IFile file = File.Exists(path) ? new FileSystemFile(path) : null;
            return Task.FromResult(file);
        }

        /// <summary>The folder at that path, or null when there is none.</summary>
        public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default)
        {
            IFolder folder = Directory.Exists(path) ? new FileSystemFolder(path) : null;
            return Task.FromResult(folder);
        }
    }

    public static class FileExtensions
    {
        public static async Task<string> ReadAllTextAsync(this IFile file)
        {
            using (var stream = await file.OpenAsync(FileAccess.Read).ConfigureAwait(false))
            using (var reader = new StreamReader(stream))
                return await reader.ReadToEndAsync().ConfigureAwait(false);
        }

        /// <summary>Replaces the whole content of the file.</summary>
        public static async Task WriteAllTextAsync(this IFile file, string contents)
        {
            using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite).ConfigureAwait(false)) {
                stream.SetLength(0);
                using (var writer = new StreamWriter(stream))
                    await writer.WriteAsync(contents).ConfigureAwait(false);
            }
        }
    }

    sealed class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; private set; }

        /// <summary>
        /// Here both modes let other streams read and write the file while it is open. PCLStorage
        /// uses File.OpenRead for Read, which shares for reading only, and File.Open with no share
        /// argument for ReadAndWrite, which shares nothing.
        /// </summary>
        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            Stream stream = fileAccess == FileAccess.Read
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite);
            return Task.FromResult(stream);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            if (!File.Exists(Path))
                throw new FileNotFoundException("File does not exist: " + Path, Path);
            File.Delete(Path);
            return Task.CompletedTask;
        }

        public Task RenameAsync(string newName, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default)
        {
            var folder = System.IO.Path.GetDirectoryName(Path);
            var target = System.IO.Path.Combine(folder, newName);
            if (target != Path && File.Exists(target)) {
                if (collisionOption == NameCollisionOption.FailIfExists)
                    throw new IOException("File already exists: " + target);
                if (collisionOption == NameCollisionOption.GenerateUniqueName)
                    target = FileSystemFolder.UniquePath(folder, newName, File.Exists);
            }
            File.Move(Path, target, overwrite: true);
            Path = target;
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Every method in this stub ignores its cancellation token and does its work before it returns
    /// the task. PCLStorage moves such work off the calling thread and honours the token.
    /// </summary>
    sealed class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
        public string Path { get; }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            Directory.CreateDirectory(Path);
            var path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path)) {
                switch (option) {
                    case CreationCollisionOption.OpenIfExists:
                        return Task.FromResult<IFile>(new FileSystemFile(path));
                    case CreationCollisionOption.FailIfExists:
                        throw new IOException("File already exists: " + path);
                    case CreationCollisionOption.GenerateUniqueName:
                        path = UniquePath(Path, desiredName, File.Exists);
                        break;
                }
            }
            using (new FileStream(path, FileMode.Create, System.IO.FileAccess.ReadWrite)) { }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("File does not exist: " + path, path);
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default)
        {
            IList<IFile> files = new List<IFile>();
            foreach (var path in Directory.GetFiles(Path))
                files.Add(new FileSystemFile(path));
            return Task.FromResult(files);
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (Directory.Exists(path)) {
                switch (option) {
                    case CreationCollisionOption.OpenIfExists:
                        return Task.FromResult<IFolder>(new FileSystemFolder(path));
                    case CreationCollisionOption.FailIfExists:
                        throw new IOException("Folder already exists: " + path);
                    case CreationCollisionOption.ReplaceExisting:
                        Directory.Delete(path, recursive: true);
                        break;
                    case CreationCollisionOption.GenerateUniqueName:
                        path = UniquePath(Path, desiredName, Directory.Exists);
                        break;
                }
            }
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException("Folder does not exist: " + path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default)
        {
            IList<IFolder> folders = new List<IFolder>();
            foreach (var path in Directory.GetDirectories(Path))
                folders.Add(new FileSystemFolder(path));
            return Task.FromResult(folders);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            if (!Directory.Exists(Path))
                throw new DirectoryNotFoundException("Folder does not exist: " + Path);
            Directory.Delete(Path, recursive: true);
            return Task.CompletedTask;
        }

        /// <summary>"name (2).ext", "name (3).ext", ... : the first that is free.</summary>
        internal static string UniquePath(string folder, string desiredName, System.Func<string, bool> exists)
        {
            var stem = System.IO.Path.GetFileNameWithoutExtension(desiredName);
            var ext = System.IO.Path.GetExtension(desiredName);
            for (int n = 2; ; n++) {
                var path = System.IO.Path.Combine(folder, $"{stem} ({n}){ext}");
                if (!exists(path))
                    return path;
            }
        }
    }
}
