/*
 * Builds a vertically scrolling page that shows five InputField controls, each with a different
 * mix of label, placeholder, initial text, editable, required and max-length arguments. The page
 * uses the background color and padding from Cst.
 */
using Xamarin.Forms;
using xpulsar.Views.Controls;

namespace xpulsar.Views
{
    public class InputFieldsPage : ContentPage
    {
        public InputFieldsPage()
        {
            var view = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 15,
                    Children =
                    {
                        new InputField(label:null, placeHolder:"Required", text:null, editable:true, required:true), 
                        new InputField(label:null, placeHolder:"Placeholder", text:"With Placeholder", editable:false, required:true), 
                        new InputField(label:"Disabled", placeHolder:"I am disabled", text:null, editable:false, required:false), 
                        new InputField(label:null, placeHolder:"Max Length set (10)", text:null, editable:false, required:true, maxLength: 10), 
                        new InputField(label:"No label", placeHolder:null, text:null, editable:false, required:true) 
                    },
                    BackgroundColor = Cst.COLOR_PAGE_BG,
                    Padding = Cst.PADDING_PAGE
                }
            };

            // The scroll view is the page's only content, so fields taller than the screen can
            // still be reached by scrolling vertically.
            Content = view;
        }
    }
}
