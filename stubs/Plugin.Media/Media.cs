// Stand-in for Plugin.Media: the camera and the pickers read the path of the file they would give from the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using StandIn;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        readonly Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter, string albumPath = null)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        /// <summary>A new stream on the file's content; without a stream getter, the file at Path.</summary>
        public Stream GetStream()
        {
            return _streamGetter != null ? _streamGetter() : File.OpenRead(Path);
        }
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public bool AllowCropping { get; set; }
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    /// <summary>
    /// The stand-in phone has a camera and a photo library: what they would give is a file that
    /// already exists, named on the console. An empty answer is a cancel. A photo that is taken is
    /// copied to where the options name it, under Pictures in the app's files folder (SpecialFolder.Personal);
    /// a picked file is copied under Picked there, so the app may delete what it was given.
    /// </summary>
    public class MediaImplementation
    {
        internal MediaImplementation()
        {
        }

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var source = AskPath("Camera: path of the photo to take (empty cancels):");
            if (source == null)
                return Task.FromResult<MediaFile>(null);

            return Task.FromResult(Copied(source, Path.Combine("Pictures", options?.Directory ?? ""), options?.Name));
        }

        /// <summary>A copy of the file in the app's files folder, as the phone gives the app (a name taken is numbered).</summary>
        static MediaFile Copied(string source, string subfolder, string name = null)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), subfolder);
            Directory.CreateDirectory(folder);
            name = string.IsNullOrEmpty(name) ? Path.GetFileName(source) : name;
            var target = Path.Combine(folder, name);
            for (int n = 1; File.Exists(target); n++)
                target = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(name)}_{n}{Path.GetExtension(name)}");
            File.Copy(source, target);
            return new MediaFile(target, () => File.OpenRead(target));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = AskPath("Photo library: path of the photo to pick (empty cancels):");
            return Task.FromResult(path == null ? null : Picked(path));
        }

        public Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(AskPaths("Photo library: path of a photo to pick (empty ends):"));
        }

        public Task<List<MediaFile>> PickFilesAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(AskPaths("Files: path of a file to pick (empty ends):"));
        }

        static MediaFile Picked(string path) => Copied(path, "Picked");

        static List<MediaFile> AskPaths(string question)
        {
            var files = new List<MediaFile>();
            for (string path; (path = AskPath(question)) != null; )
                files.Add(Picked(path));
            return files;
        }

        /// <summary>The full path of an existing file, or null for an empty answer or the end of input.</summary>
        static string AskPath(string question)
        {
            while (true) {
                var answer = StandInConsole.Ask(question)?.Trim();
                if (string.IsNullOrEmpty(answer))
                    return null;
                if (File.Exists(answer))
                    return Path.GetFullPath(answer);
                StandInConsole.WriteLine($"No such file: {answer}");
            }
        }
    }
}
