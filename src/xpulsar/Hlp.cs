/*
 * Static helpers shared across the app. They run delegates on the UI thread and await the outcome,
 * format sizes and strings, hash bytes, and parse and rebuild URL query strings. They also convert
 * streams to and from base64 for the platform IFileService that DependencyService resolves. Files
 * written from a stream are stored as base64 text, so GetFile decodes what SaveFile(string,
 * Stream) wrote, while GetFileString returns the stored text unchanged.
 * AddOrUpdateHTMLQueryStringParam chains GetHTMLParams and BuildHTMLQuery to edit a URL's query.
 * The only state is the cached tablet check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using System.Threading.Tasks;
using xpulsar.Util;
using System.Security.Cryptography;

namespace xpulsar
{

    public static class Hlp
    {
        /// <summary>
        /// Null until IsTablet is first read, then holds the idiom result for the rest of the
        /// process.
        /// </summary>
        static bool? _isTablet;

        /// <summary>
        /// Runs inline when already on the main thread, otherwise queues it there and waits; an
        /// exception in the queued action faults the task.
        /// </summary>
        public static async Task MainThreadActionAsync(Action doAction)
        {
            if (App.IsMainThread)
            {
                doAction();
                return;
            }
            var tcs = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    doAction();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            await tcs.Task;
        }

        /// <summary>
        /// Same as the Action overload but hands back the delegate's value; off the main thread,
        /// the value or exception travels through the TaskCompletionSource.
        /// </summary>
        public static async Task<T> MainThreadActionAsync<T>(Func<T> doAction)
        {
            if (App.IsMainThread)
            {
                return doAction();
            }
            var tcs = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    T result = doAction();
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            var ret = await tcs.Task;
            return ret;
        }

        /// <summary>
        /// For asynchronous work, the returned task completes only after the delegate's own task
        /// finishes. The lambda given to BeginInvokeOnMainThread has no awaiting caller, so a fault
        /// is caught inside it and moved onto the TaskCompletionSource.
        /// </summary>
        public static async Task MainThreadActionAsync(Func<Task> doAction)
        {
            if (App.IsMainThread)
            {
                await doAction();
                return;
            }
            var tcs = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await doAction();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            await tcs.Task;
        }

        /// <summary>
        /// Combines the two previous patterns: awaits the delegate's task on the main thread and
        /// passes its value or exception through the TaskCompletionSource.
        /// </summary>
        public static async Task<T> MainThreadActionAsync<T>(Func<Task<T>> doAction)
        {
            if (App.IsMainThread)
            {
                return await doAction();
            }
            var tcs = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    T result = await doAction();
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            var ret = await tcs.Task;
            return ret;
        }

        /// <summary>
        /// The body is empty, so text and args are discarded.
        /// </summary>
        public static void Log(string text, params Object[] args)
        {
        }
    
        /// <summary>
        /// The upper bound is exclusive, as with System.Random.Next: RandomInt(1, 6) yields 1 to 5.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            var random = new System.Random();
            return random.Next(min, max);
        }


        /// <summary>
        /// Indexed by the power of 1024 that FormatSize picks; a long tops out near 8 EB, so index
        /// 6 is the highest reached.
        /// </summary>
        static readonly string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
        public static string FormatSize(long size)
        {
            if (size == 0)
            {
                return "0" + suffix[0];
            }

            var n = Math.Abs(size);
            // i is the largest power of 1024 not above n. For 1536, log base 1024 is about 1.06,
            // so i = 1, s = 1.5 and the result is "1.5KB". For -2048 the sign is restored
            // afterwards, giving "-2KB", and 512 gives i = 0 and "512B".
            int i = Convert.ToInt32(Math.Floor(Math.Log(n, 1024)));
            double s = Math.Round(n / Math.Pow(1024, i), 1);
            return (Math.Sign(size) * s) + suffix[i];
        }

        public static string GenerateUId()
        {
            // Hex form of the hash code of the local time's default string.
            return DateTime.Now.ToString().GetHashCode().ToString("x");;
        }

        public static string GetValidFilename(string text)
        {
            if (text != null)
            {
                // Invalid file-name and path characters of the running platform form one escaped
                // regex character class. Each such character, such as the '/' in "a/b", becomes
                // '_'.
                var invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars());
                var r = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
                return r.Replace(text, "_");
            }
            return string.Empty;
        }

        public static async Task<string> GetBase64FromStream(Stream stream)
        {
            // The using block disposes the caller's stream once it is copied; copying starts at
            // the stream's current position.
            using (Stream source = stream)
            {
                Stream ms = new MemoryStream();
                await source.CopyToAsync(ms);
                ms.Position = 0;
                return Convert.ToBase64String(((MemoryStream)ms).ToArray());
            }
        }

        public static Stream GetStreamFromBase64(string value)
        {
            // Convert.FromBase64String throws FormatException on text that isn't valid base64.
            return new MemoryStream(Convert.FromBase64String(value));
        }

        public static async Task<Stream> GetFile(string filename)
        {
            // The stored text is decoded as base64, the form in which SaveFile(string, Stream)
            // writes it.
            var base64 = await DependencyService.Get<IFileService>().ReadAsync(filename);
            return GetStreamFromBase64(base64);
        }

        public static async Task<string> GetFileString(string filename)
        {
            var textResult = await DependencyService.Get<IFileService>().ReadAsync(filename);
            return textResult;
        }

        public static async Task SaveFile(string filename, Stream stream)
        {
            // Reads the whole stream into base64 first, disposing it, then writes that text.
            await DependencyService.Get<IFileService>().WriteAsync(filename, await GetBase64FromStream(stream));
        }

        public static async Task SaveFile(string filename, string text)
        {
            // Writes the text as given, so it pairs with GetFileString; GetFile would try to
            // decode it as base64.
            await DependencyService.Get<IFileService>().WriteAsync(filename, text);
        }

        public static async Task<string> DownloadAsText(string url)
        {
            string textResult = await DependencyService.Get<IFileService>().DownloadAsText(url);
            return textResult;
        }

        public static async Task<Stream> DownloadAsStream(string url)
        {
            Stream streamResult = await DependencyService.Get<IFileService>().DownloadAsStream(url);
            return streamResult;
        }

        public static string Capitalize(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            // Only the first character is upper-cased, using the current culture, and the rest is
            // kept: "hello world" becomes "Hello world".
            var firstLower = input.First();
            return firstLower.ToString().ToUpper() + input.Substring(1);
        }

        public static bool IsTablet
        {
            get
            {
                if (!_isTablet.HasValue)
                {
                    // Desktop counts as a tablet as well.
                    _isTablet = (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop);
                }
                return _isTablet.Value;
            }
        }

        public static byte[] ReadAllStreamData(Stream inputStream)
        {
            byte[] bytes = null;
            var buffer = new byte[16384];
            using (var ms = new MemoryStream()) {
                int read = -1;
                // Reads 16 KB chunks from the current position until Read returns 0; the input
                // stream is left open.
                while ((read = inputStream.Read(buffer, 0, buffer.Length)) > 0) {
                    ms.Write(buffer, 0, read);
                }
                bytes = ms.ToArray();
            }
            return bytes;
        }

        // Finds the SHA1 sum for the given bytes
        public static string SHA1SUM(byte[] bytes)
        {
            var sha1 = SHA1.Create();
            // BitConverter.ToString gives upper-case hex pairs joined by dashes, such as "0A-FF";
            // TryReplace is then asked to replace the dashes with an empty string.
            var hash = BitConverter.ToString(sha1.ComputeHash(bytes));
            return hash.TryReplace("-", "");
        }

        public static Dictionary<string, string> GetHTMLParams(string uri)
        {
            // Group 2 is the key and group 3 the value, both unescaped; a repeated key keeps
            // its last value.
            MatchCollection querymatches = Regex.Matches(uri, @"[\?&](([^&=]+)=([^&=#]*))", RegexOptions.None);
            // For example, "?a=1&a=2&b=x%20y" gives a → "2" and b → "x y"; a pair without '=' such
            // as "?flag" is not matched.
            return querymatches.Cast<Match>()
                .GroupBy(m => Uri.UnescapeDataString(m.Groups[2].Value))
                .ToDictionary(
                    g => g.Key,
                    g => Uri.UnescapeDataString(g.Last().Groups[3].Value)
                );
        }

        public static string BuildHTMLQuery(Dictionary<string, string> qdict)
        {
            // Null gives an empty string and an empty dictionary gives "?". Keys and values are
            // joined without escaping, and every pair, the last included, is followed by '&':
            // {a:1, b:2} gives "?a=1&b=2&".
            if (qdict == null)
            {
                return "";
            }

            var queryString = "?";
            foreach (KeyValuePair<string, string> entry in qdict)
            {
                queryString = queryString + entry.Key + "=" + entry.Value + "&";
            }

            return(queryString);
        }

        public static string AddOrUpdateHTMLQueryStringParam(string url, string key, string value)
        {
            // A null or unparsable URL is logged and returned unchanged.
            if (url == null)
            {
                log.Error("URL is null. Skipping query parameter: " + key);
                return url;
            }

            Uri u;
            try
            {
                u = new Uri(url);
            }
            catch (UriFormatException e)
            {
                log.Error("URL format invalid (" + e.Message + "). Skipping query parameter: " + key);
                return url;
            }
            
            var sb = url;
            if (string.IsNullOrEmpty(u.Query))
            {
                sb = sb + "?" + key + "=" + value;
            }
            else
            {
                // Everything from the first '?' onward is dropped and rebuilt from the parsed
                // query.
                var queryStart = url.IndexOf('?');
                if (queryStart >= 0)
                {
                    sb = url.Substring(0, queryStart);
                }

                var q = GetHTMLParams(u.Query).ToDictionary(p => Uri.EscapeDataString(p.Key), p => Uri.EscapeDataString(p.Value));
                // A key with the same text receives the new value instead of a second entry.
                if (q.Keys.Contains(key))
                {
                    q[key] = value;
                }
                else
                {
                    q.Add(key, value);
                }

                sb += BuildHTMLQuery(q);
            }
            return sb;
        }

    }
}
