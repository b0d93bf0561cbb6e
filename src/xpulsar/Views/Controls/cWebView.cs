/*
 * WebView that adds four bindable properties so bindings or XAML can set them: flags for HTML
 * source, PDF content and storage-path use, plus a string Uri. Each CLR property reads and writes
 * its BindableProperty through GetValue and SetValue.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace xpulsar.Views.Controls
{

    public class cWebView : WebView
    {
        /// <summary>
        /// The flag properties default to false when unset.
        /// </summary>
        public static readonly BindableProperty IsHtmlSourceProperty =
            BindableProperty.Create(nameof(IsHtmlSource), typeof(bool), typeof(cWebView), false);

        public static readonly BindableProperty IsPdfProperty =
            BindableProperty.Create(nameof(IsPdf), typeof(bool), typeof(cWebView), false);

        public static readonly BindableProperty UseStoragePathProperty =
            BindableProperty.Create(nameof(UseStoragePath), typeof(bool), typeof(cWebView), false);

        /// <summary>
        /// Uri is a plain string, not a System.Uri, and defaults to null.
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(cWebView), null);


        public bool IsPdf
        {
            get => (bool)GetValue(IsPdfProperty);
            set => SetValue(IsPdfProperty, value);
        }

        public bool IsHtmlSource
        {
            get => (bool)GetValue(IsHtmlSourceProperty);
            set => SetValue(IsHtmlSourceProperty, value);
        }

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public bool UseStoragePath
        {
            get => (bool)GetValue(UseStoragePathProperty);
            set => SetValue(UseStoragePathProperty, value);
        }
    }
}
