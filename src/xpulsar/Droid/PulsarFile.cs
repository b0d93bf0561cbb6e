using System;
using System.IO;
using PCLStorage;
using System.Threading.Tasks;
using xpulsar.Util;
using Android.Content;
using Android.Provider;
using Android.OS;
using System.Linq;

namespace xpulsar.Droid
{
    /// <summary>
    /// IPulsarFile implementation based on PCLStorage's IFile
    /// </summary>
    public class PulsarFile : IPulsarFile, IPulsarStorageItem
    {
        public PulsarFile() { }

        public PulsarFile(IFile fil)
        {
            file = fil;
        }

        public PCLStorage.IFile file
        {
            get; set;
        }

        public string path
        {
            get
            {
                // Null when no file is wrapped, and no exception is thrown.
                return file?.Path;
            }
        }

        public string name
        {
            get
            {
                return file?.Name;
            }
        }

        public async Task RenameAsync(string desiredName)
        {
            try
            {
                // If the name already exists, the rename fails and is only logged, so callers see
                // no error and the name stays unchanged.
                await file.RenameAsync(desiredName, NameCollisionOption.FailIfExists);
            }
            catch (Exception e)
            {
                log.Error("File Rename Failed! " + e.Message);
            }
        }

        public async Task<Stream> OpenAsync()
        {
            return await file.OpenStreamForWriteAsync();
        }

        public async Task<Stream> OpenForReadAsync()
        {
            return await file.OpenStreamForReadAsync();
        }

        /// <summary>
        /// Reads all text in the file, or null
        /// </summary>
        /// <returns>The contents of the file, if any</returns>
        public async Task<string> ReadAllTextAsync()
        {
            return await file.ReadAllTextAsync();
        }

        /// <summary>
        /// Write string contents to the file
        /// </summary>
        /// <param name="source">the string contents to write</param>
        public async Task WriteAllTextAsync(string source)
        {
            // The PCLStorage call replaces the whole file content.
            await file.WriteAllTextAsync(source);
        }

        /// <summary>
        /// Write string contents to a file from top down (discard after)
        /// </summary>
        /// <param name="source">the source contents to write</param>
        /// <param name="st">the stream reference (must be buffered)</param>
        protected async Task WriteAllTextAsync(string source, Stream st)
        {
            // Disposing the writer also disposes the stream passed in, so the stream cannot be
            // used after this call.
            using (StreamWriter writer = new StreamWriter(st))
            {
                // write (overwrite) top down
                await writer.WriteAsync(source);
            }
        }

        /// <summary>
        /// Append string contents to the end of a file, from bottom up (preserve the start)
        /// </summary>
        /// <param name="source">the string contents to append</param>
        public async Task AppendAllTextAsync(string source)
        {
            // The stream opens for read and write at offset 0; without the Seek, the new text
            // would overwrite the start of the file.
            using (Stream st = await file.OpenStreamForWriteAsync())
            {
                // move stream to end (append from bottom up)
                st.Seek(0, SeekOrigin.End);
                await WriteAllTextAsync(source, st);
            }
        }

        /// <summary>
        /// Write a set of bytes to a file from top down (discard after)
        /// </summary>
        /// <param name="bytes">The source bytes to write</param>
        /// <param name="st">the stream reference (must be buffered)</param>
        protected void WriteAllDataAsync(byte[] bytes, Stream st)
        {
            // Disposing the BinaryWriter also closes the caller's stream.
            using (BinaryWriter writer = new BinaryWriter(st))
            {
                // write from top down
                writer.Write(bytes);
            }
        }

        /// <summary>
        /// Write a set of bytes to a file from top down (discard after)
        /// </summary>
        /// <param name="bytes">The source bytes to write</param>
        public async Task WriteAllDataAsync(byte[] bytes)
        {
            // ReadAndWrite opens without truncation, so the stream is emptied before writing.
            using (Stream st = await file.OpenStreamForWriteAsync())
            {
                st.SetLength(0);
                // write from top down
                WriteAllDataAsync(bytes, st);
            }
        }

        /// <summary>
        /// Append a set of bytes to a file from bottom up (preserve the start)
        /// </summary>
        /// <param name="bytes">The source bytes to write</param>
        public async Task AppendAllDataAsync(byte[] bytes)
        {
            using (Stream st = await file.OpenStreamForWriteAsync())
            {
                // move stream to end (append from bottom up)
                st.Seek(0, SeekOrigin.End);                
                WriteAllDataAsync(bytes, st);
            }
        }

        /// <summary>
        /// Reads all data contents of a file into a byte array
        /// </summary>
        /// <returns>The written data, or null</returns>
        public Task<byte[]> ReadAllDataAsync()
        {
            // The file is opened by path, not through the PCLStorage file, and only the reader's
            // raw BaseStream is copied, so no text decoding is applied. A null file makes path
            // null and throws.
            using (var reader = new StreamReader(path))
            {
                byte[] result = null;
                using (var memory = new MemoryStream())
                {
                    reader.BaseStream.CopyTo(memory);
                    result = memory.ToArray();
                }
                return Task.FromResult(result);
            }
        }

        /// <summary>
        /// Copies the file to another location
        /// </summary>
        /// <param name="destination">The destination folder</param>
        /// <param name="newName">The name to give the new file, by default same as original</param>
        /// <param name="option">Whether to overwrite existing files, by default yes</param>
        /// <returns>an IPulsarFile based on the result path</returns>
        public async Task<IPulsarFile> CopyAsync(IPulsarFolder destination, string newName = null, CollisionOption option = CollisionOption.ReplaceExisting)
        {
            IFile result = null;
            try
            {
                PulsarFolder dest = destination as PulsarFolder;
                if (dest == null || dest.folder == null) throw new FileNotFoundException("Destination folder invalid.");
                string fileName = newName;
                if (String.IsNullOrEmpty(fileName)) fileName = file.Name;
                // The cast relies on CollisionOption sharing its numeric values with
                // CreationCollisionOption. With ReplaceExisting the target starts empty, so no
                // stale tail bytes survive.
                result = await dest.folder.CreateFileAsync(fileName, (CreationCollisionOption)option);
                using (BinaryReader reader = new BinaryReader(await file.OpenAsync(PCLStorage.FileAccess.Read)))
                using (BinaryWriter writer = new BinaryWriter(await result.OpenAsync(PCLStorage.FileAccess.ReadAndWrite)))
                {
                    // The copy runs in 16 KB chunks so memory stays bounded whatever the file
                    // size; Read returns 0 only at end of stream.
                    byte[] buffer = new byte[16384];
                    int count;
                    while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        writer.Write(buffer, 0, count);
                    }
                }
                // Any exception, such as an invalid destination or an open failure, is logged and
                // gives null.
                if (result != null) return new PulsarFile(result);
            }
            catch (Exception e)
            {
                log.Error("CopyAsync failed: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Delete the file
        /// </summary>
        public async Task DeleteAsync()
        {
            // Delete it in the media store if it meets the deletion criteria
            if (file != null && FileService.ContentResolverDeletePath(file.Path)) return;
            if (file != null) await file.DeleteAsync();
        }
    }

    /// <summary>
    /// Helper functions used for manipulating a PulsarFile (likewise iOS file service target)
    /// </summary>
    public static class IFileExtensions
    {
        /// <summary>
        /// Opens the file as a writable stream
        /// </summary>
        /// <param name="file">The file to open</param>
        /// <returns>The buffered stream, or null</returns>
        public static async Task<Stream> OpenStreamForWriteAsync(this IFile file)
        {
            // ReadAndWrite does not truncate, so callers writing shorter content must handle any
            // leftover tail.
            return await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);
        }

        /// <summary>
        /// Opens the file as a readable stream
        /// </summary>
        /// <param name="file">The file to open</param>
        /// <returns>The buffered stream, or null</returns>
        public static async Task<Stream> OpenStreamForReadAsync(this IFile file)
        {
            return await file.OpenAsync(PCLStorage.FileAccess.Read);
        }
    }
}
