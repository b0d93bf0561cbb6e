/*
 * Box view with a white background that carries an integer Index set by whoever creates it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
    public class cSlideShowBullet : BoxView
    {
        public int Index { get; set; }
        public cSlideShowBullet()
        {
            BackgroundColor = Color.White;
        }
    }
}
