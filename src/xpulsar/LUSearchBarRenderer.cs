/*
 * Restyles the native Android search view behind a LUSearchBar when the renderer first gets its
 * element. It looks up the view's inner text field, plate, magnifier icon and close button by
 * their framework ids, then colors them from the shared Setting instance and from the bar's own
 * Android properties.
 */
using System;
using Android.Content;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using xpulsar.Droid;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Database;

namespace xpulsar
{
    public class LUSearchBarRenderer : SearchBarRenderer
    {
        public LUSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            // Styling runs only on first attachment. A re-bind that has a previous element leaves
            // the view as it was already styled.
            if (e.OldElement == null)
            {
                // The cast throws unless the element is a LUSearchBar, so this renderer expects
                // only that type.
                var nativeSearchBar = (LUSearchBar)e.NewElement;
                var searchView = Control;
                searchView.SetInputType(InputTypes.ClassText);

                // Framework ids are resolved by name at runtime, because SearchView does not
                // expose these child views directly.
                int searchTextResourceId = searchView.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                EditText searchViewEditText = searchView.FindViewById(searchTextResourceId) as EditText;
                searchViewEditText.SetBackgroundColor(Setting.Instance.MainBackgroundColor.ToAndroid());
                searchViewEditText.SetTextColor(Setting.Instance.MainTextColor.ToAndroid());
                searchViewEditText.SetHintTextColor(Setting.Instance.labelTextColor.ToAndroid());

                int backgroundResourceId = searchView.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                Android.Views.View searchPlateView = searchView.FindViewById(backgroundResourceId);
                searchPlateView.SetBackgroundColor(nativeSearchBar.AndroidFrameBackgroundColor.ToAndroid());
                searchView.SetIconifiedByDefault(nativeSearchBar.AndroidShouldIconifySearchBar);

                int magResourceId = searchView.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                var searchViewImage = searchView.FindViewById(magResourceId) as ImageView;
                searchViewImage.SetColorFilter(nativeSearchBar.AndroidMagnifyingGlassColor.ToAndroid());

                // The color filter is set before removal, so it only has a visible effect when the
                // icon stays.
                if (nativeSearchBar.AndroidHideDefaultMagnifyingIcon)
                {
                    searchViewImage.RemoveFromParent();
                }

                // A zero or negative value leaves the view's default maximum width in place.
                if (nativeSearchBar.AndroidMaxWidth > 0)
                {
                    searchView.SetMaxWidth(nativeSearchBar.AndroidMaxWidth);
                }

                int cancelId = searchView.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                // The "as" cast yields null when the close view is not a Button, and the text
                // color is then skipped.
                var cancelButtonImage = searchView.FindViewById(cancelId) as Android.Widget.Button;
                if (cancelButtonImage != null)
                    cancelButtonImage.SetTextColor(Setting.Instance.MainTextColor.ToAndroid());

                // This replaces the solid background color set on the text field earlier, so the
                // rounded drawable is what shows.
                searchViewEditText.SetBackground(ResourceManager.GetDrawable(MainActivity.AppContext, "@drawable/rounded_corners"));
            }
        }
    }
}
