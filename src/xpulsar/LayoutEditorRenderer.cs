/*
 * Adapts a LayoutEditor to Android. On first attach it gives the native editor a rounded
 * background in the element's colour and the element's text colour, makes it non-focusable when
 * read-only, and enables nested scrolling. When auto-size is on, the editor reports a height tall
 * enough for all its lines, or for MinimumDisplayLines if that is larger.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar
{
	public class LayoutEditorRenderer : EditorRenderer
	{
		public LayoutEditorRenderer(Context context) : base(context)
		{
		}

		LayoutEditor LayoutEditorElement => (LayoutEditor)Element;

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
			// Applied on every element change, so the editor can scroll inside a scrolling parent.
			this.Control.NestedScrollingEnabled = true;
            // Styling runs only when there was no previous element, so a later element swap keeps
            // the first element's colours.
            if (e.OldElement == null)
            {
                LayoutEditor editor = (LayoutEditor)e.NewElement;
                Android.Graphics.Color tColor = editor.TextColor.ToAndroid();
                GradientDrawable gd = new GradientDrawable();
                gd.SetColor(editor.BackgroundColor.ToAndroid());
                gd.SetStroke(0, editor.BackgroundColor.ToAndroid());
                gd.SetCornerRadius(5f);//set corner radius
                Control.SetTextColor(tColor);
                Control.SetBackground(gd);
                // Read-only editors are made non-focusable, so tapping them cannot focus the text
                // for editing.
                if (editor.IsReadOnly)
                    Control.Focusable = false;
            }
		}

		/// <summary>
		/// Worked example: LineHeight 40, LineCount 2, MinimumDisplayLines 3 and padding 10+10 give
		/// max(80, 120) + 20 = 140. A base height of 100 is raised to 140, while a base height of
		/// 200 stays 200.
		/// </summary>
		public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			SizeRequest baseSizeRequest = base.GetDesiredSize(widthConstraint, heightConstraint);
			// With auto-size disabled, the base measurement is used unchanged.
			if (Element.AutoSize == EditorAutoSizeOption.Disabled)
			{
				return baseSizeRequest;
			}

			int textHeight = Control.LineHeight * Control.LineCount;
			long minHeight = Control.LineHeight * LayoutEditorElement.MinimumDisplayLines;

			var height =
				(Control.LineCount >= LayoutEditorElement.MinimumDisplayLines ? textHeight : minHeight)
				+ Control.PaddingTop + Control.PaddingBottom;

			double actualHeight = baseSizeRequest.Request.Height;

			// Width and the minimum size come from the base request; only the requested height can
			// grow.
			var result = new SizeRequest(new Size(baseSizeRequest.Request.Width, actualHeight > height ? actualHeight : height),
				baseSizeRequest.Minimum);
			return result;
		}
	}
 }
