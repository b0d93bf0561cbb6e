/*
 * Builds a page shell inside the inherited AbLayout: a vertical stack with a scroll view on top
 * and a 50-unit footer strip below it. The constructor also creates a navigation toolbar through
 * GetStandardNavigationToolbar, using a resource string as its title, and keeps it in headerStack.
 * The footer has a stretched background image and stays hidden until a subclass adds a control
 * through AddFooterRelativeChild. IsPortrait reads orientation from PageWidth and PageHeight.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Xamarin.Forms;

using Color = Xamarin.Forms.Color;
using Rectangle = Xamarin.Forms.Rectangle;
using View = Xamarin.Forms.View;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Xamarin.Forms.Shapes;
using Resources;
using Xamarin.Forms.Internals;
using xpulsar.Views.Controls;

namespace xpulsar.Views
{
    public abstract class BaseLayout : LUContentPage,ILockout
    {
        public PopupLayout Popup { get; set; }
        public TopToolbar headerStack { get; set; }
        public RelativeLayout footerRelative { get; set; }

        ScrollView _scroll { get; set; }


        public BaseLayout() : base(true, true)
        {
            this.BackgroundColor = Cst.COLOR_PAGE_BG;

            this.headerStack = this.GetStandardNavigationToolbar(this, AppResources.BaseLayout_BaseLayout_Content_Libraries);

            // FillAndExpand makes the scroll view take all the height the stack has left, which
            // pushes the End-aligned footer to the bottom edge.
            this._scroll = new ScrollView()
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The footer starts hidden, so a page that never calls AddFooterRelativeChild shows no
            // footer strip at all.
            this.footerRelative = new RelativeLayout()
            {
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.End,
                IsVisible = false
            };

            var img = new Image()
            {
                Source = "footer_bar_bg.png",
                BackgroundColor = Color.White,
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            // The background is pinned at the origin and sized from the parent's width and height,
            // so it follows the footer's size. It is added first so that controls added later are
            // drawn on top of it.
            this.footerRelative.Children.Add(
                img
                , Constraint.Constant(0)
                , Constraint.Constant(0)
                , Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width;
                })
                , Constraint.RelativeToParent((parent) =>
                {
                    return parent.Height;
                }));

            this.AbLayout.Children.Add(
                new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        _scroll,
                        footerRelative
                    }
                }
            );
        }

        public void AddFooterRelativeChild(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
        {
            // Visibility is switched on before the add, so the first call reveals the footer. Each
            // call only appends a child and never removes earlier ones.
            this.footerRelative.IsVisible = true;
            this.footerRelative.Children.Add(
                view
                , xConstraint
                , yConstraint
                , widthConstraint
                , heightConstraint);

        }

        public bool IsPortrait
        {
            get
            {
                // A square page counts as landscape. For example, 400 by 700 gives true, and 700
                // by 400 or 500 by 500 gives false.
                return this.PageWidth< this.PageHeight;
            }
        }

        
    }
}
