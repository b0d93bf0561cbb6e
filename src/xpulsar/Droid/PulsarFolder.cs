using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

using PCLStorage;
using Android.App;

namespace xpulsar.Droid
{
    /// <summary>
    /// Folder within PhoneDatastore filesystem.
    /// </summary>
    public class PulsarFolder : IPulsarFolder
    {
        /// <summary>
        /// ctor. This is IPulsarFolder wrapper around PCLStorage.
        /// </summary>
        /// <param name="fol">PCL Folder.</param>
        public PulsarFolder(IFolder fol)
        {
            // The wrapper keeps this reference. Every member below goes through it, and none of
            // them checks it for null.
            folder = fol;
        }

        /// <summary>
        /// Gets or sets the PCL folder object.
        /// </summary>
        /// <value>The PCL folder object.</value>
        public IFolder folder { get; set; }

        /// <summary>
        /// Gets the path to the folder. In Android, this typically looks like:
        /// /data/user/0/&lt;package name&gt;/files/something
        /// </summary>
        /// <value>The path to the folder..</value>
        public String path => folder.Path;

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public String name => folder?.Name;

        /// <summary>
        /// Gets the names of all files in this folder as a list of string.
        /// </summary>
        /// <value>The names of all files as a list of string.</value>
        public async Task<List<String>> GetFileNamesAsync()
        {
            var files = await folder.GetFilesAsync();
            var filepaths = new List<string>();
            foreach (IFile file in files)
            {
                // The full path is added, not just the file name.
                filepaths.Add(file.Path);
            }
            return filepaths;
        }

        /// <summary>
        /// Gets the files in this folder as a list of IPulsarFile.
        /// </summary>
        /// <returns>The files as a list of IPulsarFile.</returns>
        public async Task<List<IPulsarFile>> GetFilesAsync()
        {
            var files = await folder.GetFilesAsync();
            var filepaths = new List<IPulsarFile>();
            foreach (IFile file in files)
            {
                // Each PCL file gets its own new wrapper, so calling this twice gives separate
                // objects.
                filepaths.Add(new PulsarFile(file));
            }
            return filepaths;
        }

        /// <summary>
        /// Gets the folders in this folder as a list of IPulsarFolder.
        /// </summary>
        /// <returns>The folders as a list of IPulsarFolder.</returns>
        public async Task<List<IPulsarFolder>> GetFoldersAsync()
        {
            var folders = await folder.GetFoldersAsync();
            var folderpaths = new List<IPulsarFolder>();
            foreach (PCLStorage.IFolder file in folders)
            {
                folderpaths.Add(new PulsarFolder(file));
            }
            return folderpaths;
        }

        /// <summary>
        /// Deletes only the lowest level files within this folder. It will
        /// not recurse downwards to also delete folders.
        /// </summary>
        /// <returns>Async task.</returns>
        public async Task DeleteOnlyFilesAsync()
        {
            // Only files directly inside this folder are listed. Subfolders and their contents are
            // left alone.
            var files = await folder.GetFilesAsync();
            foreach (IFile file in files)
            {
                try
                {
                    // The content resolver is tried first. The PCL delete runs only when that call
                    // returns false.
                    if(!FileService.ContentResolverDeletePath(file.Path))
                        await file.DeleteAsync();
                }
                catch (FileNotFoundException)
                {
                    // A missing file is logged and the loop moves on. Any other exception ends the
                    // loop and reaches the caller.
                    log.Error(string.Format("DeleteOnlyFilesAsync: File not found {0}", file));
                }
            }
        }

        /// <summary>
        /// Deletes this folder.
        /// </summary>
        /// <returns>Async task.</returns>
        public async Task DeleteAsync()
        {
            await folder.DeleteAsync();
        }

        /// <summary>
        /// Fetches a file within this folder. No new folder or file is created.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filename">Only the filename must be given, not the entire path.</param>
        public async Task<IPulsarFile> GetFileAsync(string filename)
        {

            IFile file = null;

            // Every failure is logged and turned into null, so callers must check for null rather
            // than catch.
            try
            {
                file = await folder.GetFileAsync(filename);
            }
            catch (Exception e)
            {
                log.Error("GetFileAsync failed: " + e.Message);
                file = null;
            }

            if (file == null)
            {
                return null;
            }
            else
            {
                return new PulsarFile(file);
            }
        }

        /// <summary>
        /// Creates a file within this folder. A new physical file is created upon disk.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filename">Only the filename must be given, not the entire path.</param>
        /// <param name="option">What to do if the file already exists.</param>
        public async Task<IPulsarFile> CreateFileAsync(string filename, CollisionOption option)
        {
            IFile file = null;

            try
            {
                // How an existing file is handled depends on option. The result is not checked
                // here.
                file = await folder.CreateFileAsync(filename, (CreationCollisionOption)option);
            }
            catch (Exception e)
            {
                log.Error("CreateFileAsync failed: " + e.Message + " -- " + filename);
                file = null;
            }

            if (file == null)
            {
                return null;
            }
            else
            {
                return new PulsarFile(file);
            }
        }

        /// <summary>
        /// Creates a file within this folder. A new physical file is created upon disk. Content is copied from a stream.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filename">Only the filename must be given, not the entire path.</param>
        /// <param name="option">What to do if the file already exists.</param>
        /// <param name="contentStream">Stream with content to copy to the created file.</param>
        public async Task<IPulsarFile> CreateFileAsync(string filename, CollisionOption option, Stream contentStream)
        {
            // The file exists on disk before any content is copied. If the copy fails, null is
            // returned but the file, possibly partly written, is not removed.
            var pf = await CreateFileAsync(filename, option);
            if (pf != null)
            {
                try
                {
                   // This cast relies on the overload above always returning a PulsarFile.
                   if ((pf as PulsarFile).file == null)
                    {
                        throw new FileNotFoundException("Created file could not be not loaded");
                    }

                    using (var fileStream = await pf.OpenAsync())
                    {
                        byte[] bytes = new byte[1024];
                        int read;
                        // Only the bytes actually read are written. For example, 2500 bytes are
                        // copied as 1024, 1024 and then 452. The source stream is read from its
                        // current position and is not disposed here.
                        while ((read = await contentStream.ReadAsync(bytes, 0, 1024)) > 0)
                        {
                            await fileStream.WriteAsync(bytes, 0, read);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("CreateFileAsync failed: " + e.Message + " -- " + filename);
                    pf = null;
                }
            }

            return pf;
        }

        /// <summary>
        /// Fetches a folder within this folder. No new folder is created.
        /// </summary>
        /// <returns>The folder.</returns>
        /// <param name="foldername">Only the folder name must be given, not the entire path.</param>
        public async Task<IPulsarFolder> GetFolderAsync(string foldername)
        {
            IFolder fol = null;

            try
            {
                fol = await folder.GetFolderAsync(foldername);
            }
            catch (Exception e)
            {
                log.Error("GetFolderAsync failed: " + e.Message + " for " + foldername);
                fol = null;
            }

            if (fol == null)
            {
                return null;
            }
            else
            {
                return new PulsarFolder(fol);
            }
        }

        /// <summary>
        /// Creates a folder within this folder. A new physical folder is created upon disk.
        /// </summary>
        /// <returns>The folder.</returns>
        /// <param name="foldername">Only the folder name must be given, not the entire path.</param>
        /// <param name="option">What to do if the folder already exists.</param>
        public async Task<IPulsarFolder> CreateFolderAsync(string foldername, CollisionOption option)
        {
            IFolder fol = null;

            try
            {
                fol = await folder.CreateFolderAsync(foldername, (CreationCollisionOption)option);
            }
            catch (Exception e)
            {
                log.Error("CreateFolderAsync failed: " + e.Message);
                fol = null;
            }

            if (fol == null)
            {
                return null;
            }
            else
            {
                return new PulsarFolder(fol);
            }
        }

        /// <summary>
        /// Creates a path of resources relative to this folder.
        /// </summary>
        /// <returns>New created item. Null on error. DataStream is disposed within this function.</returns>
        /// <param name="fileLocation">Absolute path of item to create within this folder. Interpreted as file as a fallback.</param>
        /// <param name="fileCollisionOption">File collision option.</param>
        /// <param name="folderCollisionOption">Folder collision option.</param>
        /// <param name="dataStream">IF provided, the physical file is copied from this stream.</param>
        public async Task<IPulsarStorageItem> CreatePathAsync(string fileLocation, CollisionOption fileCollisionOption,
                                                              CollisionOption folderCollisionOption, Stream dataStream = null)
        {
            try
            {
                var relpath = FileService.getRelativePath(fileLocation);
                // Only one leading separator, '/' or '\\', is removed.
                if (relpath.Length>0)
                {
                    if ((relpath[0] == '/') || (relpath[0] == '\\'))
                    {
                        // invalid content: starting with a seperator path, we remove it
                        relpath = relpath.Remove(0, 1);
                    }
                }
                // An empty or separator-only location gives back this folder, and nothing is
                // created.
                if (relpath.Length == 0)
                {
                    // if the remaining item is a seperator only, we just return self as the
                    // valid folder
                    return this;
                }

                // does the path contain separators?
                var separatorIndex = relpath.IndexOfAny(new[] { '/', '\\' });

                // With no separator left, the last segment is always created as a file, never as a
                // folder.
                if (separatorIndex == -1)
                {
                    // directly create the item
                    if (dataStream != null)
                    {
                        return await CreateFileAsync(relpath, fileCollisionOption, dataStream);
                    }

                    return await CreateFileAsync(relpath, fileCollisionOption);
                }

                // create path one lower
                var pathBase = relpath.Substring(0, separatorIndex);

                // Only the first segment is created here. For "a/b/c.txt", separatorIndex is 1 and
                // pathBase is "a". Deeper levels are handled by the recursive call.
                var followingFolder = await CreateFolderAsync(pathBase, folderCollisionOption);

                return await followingFolder.CreatePathAsync(relpath.Substring(separatorIndex + 1),
                                                         fileCollisionOption, folderCollisionOption, dataStream);

            }
            catch (Exception e)
            {
                // Any failure at any depth ends up here as null.
                log.Error($"Exception in CreatePathAsync for : {fileLocation} : {e}");
                return null;
            }
        }
    }
}
