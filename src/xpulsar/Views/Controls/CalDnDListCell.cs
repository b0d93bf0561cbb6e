/*
 * Renders one row of the drag-and-drop calendar list as a padded, wrapping label. Its text and the
 * row's Id come from a string dictionary binding context. When the binding context changes,
 * DrawLayout copies those values into WhatId and Name and applies the BackgroundColor that the
 * creator set beforehand.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
	public class CalDnDListCell : ViewCell
	{
		LULabel NameLabel { get; }

		public string WhatId { get; private set; }
		public string Name { get; private set; }

		public Color BackgroundColor { get; set; }

		public CalDnDListCell()
		{
			NameLabel = new LULabel()
			{
				Text = "placeholder",
				FontSize = Setting.Instance.horizontalCellFontSize,
				TextColor = Setting.Instance.PulsarBlueColor,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap
			};

			View = new ContentView()
			{
				Padding = new Thickness(30, 30, 30, 30),
				Content = NameLabel
			};
		}

		protected override void OnBindingContextChanged()
		{
			ErrorUtil.MethodTraceBegin();
			try
			{
				base.OnBindingContextChanged();
				// Any other binding context, including null, is ignored, and the label keeps its
				// previous text.
				if (BindingContext is IDictionary<string, string> dict)
				{
					DrawLayout(dict);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so the trace end below is still reached.
				log.Error($"LUViewCell.OnBindingContextChanged() : {ex}");
			}
			ErrorUtil.TraceEnd();
		}

		protected void DrawLayout(IDictionary<string, string> dict)
		{
			dict.TryGetValue("Id", out var whatId);
			WhatId = whatId;
			ErrorUtil.LUAssert(WhatId != null, "Assertion failure");
			if (WhatId == null)
			{
				WhatId = String.Empty;
			}

			dict.TryGetValue("Name", out var name);
			Name = name;
			// A missing Name falls back to the Subject entry; if both are absent, Name becomes
			// empty after the assertion.
			if (Name == null)
			{
				dict.TryGetValue("Subject", out name);
			}
			Name = name;
			ErrorUtil.LUAssert(Name != null, "Assertion failure");
			if (Name == null)
			{
				Name = String.Empty;
			}
			NameLabel.Text = Name;

			View.BackgroundColor = BackgroundColor;
		}
	}
}
