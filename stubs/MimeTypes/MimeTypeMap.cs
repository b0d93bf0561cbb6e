// Stand-in for MimeTypeMap (namespace MimeTypes): extension to media type through the served MimeTypes package.
using System;

namespace MimeTypes
{
    public static class MimeTypeMap
    {
        /// <summary>The media type for an extension (".pdf" or "pdf"); application/octet-stream when unknown.</summary>
        public static string GetMimeType(string extension)
        {
            if (extension == null)
                throw new ArgumentNullException(nameof(extension));
            return stubs.MimeTypes.GetMimeType(extension.StartsWith(".") ? extension : "." + extension);
        }

        /// <summary>Whether content of that media type is text: text/*, JSON, XML and JavaScript.</summary>
        public static bool IsTextType(string mediaType)
        {
            if (string.IsNullOrEmpty(mediaType))
                return false;
            var type = mediaType.Split(';')[0].Trim().ToLowerInvariant();
            return type.StartsWith("text/")
                || type.EndsWith("/json") || type.EndsWith("+json")
                || type.EndsWith("/xml") || type.EndsWith("+xml")
                || type == "application/javascript" || type == "application/ecmascript";
        }
    }
}
