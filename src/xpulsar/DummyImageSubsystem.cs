/*
 * Satisfies the image interface with members that do no work. Every status-returning call reports
 * IM_RESULT_ERROR, every lookup returns false with an empty path, and every setter and lifecycle
 * call returns at once. No state is kept, so nothing given to setImageURLMap or setObjectFieldMap
 * is ever read back, and calls may come in any order.
 */
using Garnovia;

namespace xpulsar
{
    public class DummyImageSubsystem : IImageSubsystem
    {
        public void bridge_ping()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// downloadCount is passed by ref but never written, so it keeps the caller's value
        /// alongside the error result: 3 in gives 3 out.
        /// </summary>
        public Garnovia.ImResult_t downloadImages(ErrorContainer ec, StringStringDict downloadMap, ref int downloadCount)
        {
            return Garnovia.ImResult_t.IM_RESULT_ERROR;
        }

        public bool downloadSingleImageIfNecessary(string url, string fileName, out string resultPath)
        {
            resultPath = string.Empty; return false;
        }

        public bool getImageLocalPathFromImageLinkString(string imageLinkString, string urlParameter, out string imagePath, bool isRichText)
        {
            imagePath = string.Empty; return false;
        }

        public bool getImageLocalPathFromImageName(string imageName, out string imagePath)
        {
            imagePath = string.Empty; return false;
        }

        public bool replaceRichTextServerLinksWithLocalLinks(string inputString, string urlParameter, out string resolvedString)
        {
            resolvedString = string.Empty; return false;
        }

        /// <summary>
        /// Builds a new empty map on each call. A map passed to setObjectFieldMap never comes back
        /// here, and changes made to one returned map do not reach the next.
        /// </summary>
        public Garnovia.StringStringListDict getObjectFieldMap()
        {
            return new StringStringListDict();
        }

        public Garnovia.ImResult_t init(string username)
        {
            return Garnovia.ImResult_t.IM_RESULT_ERROR;
        }

        public void initCallbacks(ImageSubsystemCallbacks cb)
        {
        }

        public void setImageURLMap(StringStringDict urlMap)
        {
        }

        public void setObjectFieldMap(StringStringListDict objectFieldMap)
        {
        }

        public void shutdownNow()
        {
        }

        public Garnovia.ImResult_t sync(ErrorContainer ec, ImageSyncStats ss)
        {
            return Garnovia.ImResult_t.IM_RESULT_ERROR;
        }
    }
}
