/*
 * Builds a page whose Content is a blue 50-unit header row, a scroll view and a hidden footer,
 * stacked vertically. The header holds a back icon, a title that is truncated when long, and a
 * home icon; both icons stay hidden until an action is set. Subclasses fill the page through the
 * setters. SetTitle and SetScrollContent replace the title text and the scroll content.
 * SetBtnBackAction and SetBtnHomeAction attach tap handlers to the icons, and
 * AddFooterRelativeChild reveals the footer and places a control in it. The static IsPortrait
 * works on any page.
 */
using System;
using xpulsar.CustomRenderedControls;
using Xamarin.Forms;

namespace xpulsar.Views
{
    public abstract class BaseScrollPage : ContentPage
    {

        /// <summary>
        /// It is static, so it can test any Page. Before the first layout pass, Width and Height
        /// are both -1, so the result is false until the page has a size.
        /// </summary>
        public static bool IsPortrait(Page p)
        {
            return p.Width < p.Height;
        }

        public ScrollView scrollView { get; set; }
        public StackLayout headerStack { get; set; }
        public RelativeLayout footerRelative { get; set; }

        public Image btnBack { get; set; }
        public Image btnHome { get; set; }
        public LULabel lblTitle { get; set; }


        public BaseScrollPage()
        {

            

            this.BackgroundColor = Cst.COLOR_PAGE_BG;

            // CenterAndExpand lets the title take the row space between the two icons.
            // TailTruncation cuts long titles with an ellipsis instead of letting them wrap inside
            // the fixed-height header.
            lblTitle = new LULabel()
            {
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            // The icon stays invisible until SetBtnBackAction receives a non-null action. Start
            // alignment keeps it at the left end of the header row.
            btnBack = new Image()
            {
                Source = "header_back.png",
                Aspect = Aspect.AspectFit,
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false
            };

            // The icon is hidden until SetBtnHomeAction receives a non-null action. End alignment
            // places it at the right edge.
            btnHome = new Image()
            {
                Source = "header_home.png",
                Aspect = Aspect.AspectFit,
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false
            };

            // Child order fixes the row as back, title, home. The 20-unit side padding keeps both
            // icons off the screen edges.
            this.headerStack = new StackLayout()
            {
                HeightRequest = 50,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness()
                {
                    Left = 20,
                    Right = 20
                },
                BackgroundColor = Color.FromHex("2367AC"),
                Children =
                {
                    btnBack,
                    lblTitle,
                    btnHome
                }
            };

            // The footer stays hidden until AddFooterRelativeChild is called, so pages without
            // footer controls give that height to the scroll view.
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

            // The background image is stretched to the footer's current width and height. It is
            // added first so that later footer children are drawn above it.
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

            this.scrollView = new ScrollView()
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The header is Start-aligned and the footer End-aligned, so the FillAndExpand scroll
            // view receives whatever height remains between them.
            this.Content = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    headerStack,
                    scrollView,
                    footerRelative
                }
            };

        }

        public void SetTitle(String title)
        {
            this.lblTitle.Text = title;
        }

        public void SetScrollContent(View content)
        {
            // This replaces any earlier content, because a ScrollView holds a single child.
            this.scrollView.Content = content;
        }

        public void SetBtnBackAction(Action clickAction)
        {
            // Clearing first means each call replaces the previous handler instead of adding
            // another one, so a tap runs only the latest action.
            this.btnBack.GestureRecognizers.Clear();

            // A null action clears the handlers but does not reset IsVisible. A button shown
            // earlier stays visible and no longer reacts to taps.
            if (clickAction != null)
            {
                this.btnBack.IsVisible = true;
                // Image has no click event of its own, so the action is wrapped in a Command on a
                // TapGestureRecognizer.
                this.btnBack.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        clickAction.Invoke();
                    })
                });
            }
        }

        public void SetBtnHomeAction(Action clickAction)
        {
            // Clearing first means repeated calls swap the handler rather than stacking them. A
            // null action leaves the icon's current visibility as it is.
            this.btnHome.GestureRecognizers.Clear();

            if (clickAction != null)
            {
                this.btnHome.IsVisible = true;
                this.btnHome.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        clickAction.Invoke();
                    })
                });
            }
        }

        public void AddFooterRelativeChild(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
        {
            // The footer becomes visible on the first call. Children are only ever appended here,
            // on top of the background image.
            this.footerRelative.IsVisible = true;
            this.footerRelative.Children.Add(
                view
                , xConstraint
                , yConstraint
                , widthConstraint
                , heightConstraint);

        }
    }
}
