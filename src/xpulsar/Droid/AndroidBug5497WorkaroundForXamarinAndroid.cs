/*
 * Keeps an activity's content view sized to the visible part of its window. The constructor takes
 * the first child of the activity's content frame and subscribes to that child's global layout
 * event. On each layout pass, if the visible window height differs from the last one seen, the
 * child's layout height is set to it and a new layout is requested. endAssistance unsubscribes and
 * sets the height back to -1, which is MATCH_PARENT, so the child fills its parent again.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;
using Android.Content;
using Android.Graphics;

namespace xpulsar.Droid
{
    public class AndroidBug5497WorkaroundForXamarinAndroid
    {
        // For more information see https://issuetracker.google.com/issues/36911528
        // To use this class, simply invoke assistActivity() on an Activity that already has its content view set.

        public static AndroidBug5497WorkaroundForXamarinAndroid assistActivity(Activity activity)
        {
            return new AndroidBug5497WorkaroundForXamarinAndroid(activity);
        }

        public void endAssistance() {
            mChildOfContent.ViewTreeObserver.GlobalLayout -= OnGlobalLayout;
            resetChildOfContent();
        }
        
        
        private Android.Views.View mChildOfContent;
        /// <summary>
        /// Starts at 0, so the first layout pass always applies a height unless the visible height
        /// is itself 0.
        /// </summary>
        private int usableHeightPrevious;
        private FrameLayout.LayoutParams frameLayoutParams;

        private AndroidBug5497WorkaroundForXamarinAndroid(Activity activity)
        {
            FrameLayout content = (FrameLayout)activity.FindViewById(Android.Resource.Id.Content);
            mChildOfContent = content.GetChildAt(0);
            var vto = mChildOfContent.ViewTreeObserver;
            vto.GlobalLayout += OnGlobalLayout;
            frameLayoutParams = (FrameLayout.LayoutParams)mChildOfContent.LayoutParameters;
        }

        private void OnGlobalLayout(object sender, EventArgs e)
        {
            possiblyResizeChildOfContent();
        }

        private void possiblyResizeChildOfContent()
        {
            int usableHeightNow = computeUsableHeight();
            if (usableHeightNow != usableHeightPrevious)
            {
                // handle status bar height
                int displayHeight = mChildOfContent.RootView.Height;
                int heightDifference = displayHeight - usableHeightNow;
                // This reduces to usableHeightNow. With a 1920 root and 1100 visible, the
                // difference is 820 and the height becomes 1100.
                frameLayoutParams.Height = displayHeight - heightDifference;
                mChildOfContent.RequestLayout();
                usableHeightPrevious = usableHeightNow;
            }
        }

        private void resetChildOfContent() {
            frameLayoutParams.Height = -1;
        }

        private int computeUsableHeight()
        {
            //https://developer.android.com/reference/android/view/View
            Rect r = new Rect();
            mChildOfContent.GetWindowVisibleDisplayFrame(r);
            return (r.Bottom - r.Top);
        }
    }
}
