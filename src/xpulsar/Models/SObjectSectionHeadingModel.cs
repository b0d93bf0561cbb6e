/*
 * Holds the display data for one section heading of a record layout: the raw heading structure,
 * the section position, and two bindable strings derived from them once in the constructor.
 */
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Models
{
    public class SObjectSectionHeadingModel : BindableObject {
        
        public SFLayout.HeadingStruct HeadingStruct;
        public int SectionIndex;

        public SObjectSectionHeadingModel(SFLayout.HeadingStruct headingStruct, int sectionIndex) {
            HeadingStruct = headingStruct;
            SectionIndex = sectionIndex;
            // Worked once here; assigning HeadingStruct later does not update HeadingText.
            HeadingText = HeadingStruct.headingString.ToUpper();
            // Gives each section a style id built from its index, for example index 3 gives "s:3".
            StackLayoutStyleId = $"s:{sectionIndex}";
        }

        

        //----------------------------------------------------------------------
        // Observable properties
        //----------------------------------------------------------------------


        public readonly BindableProperty HeadingTextProperty = BindableProperty.Create("HeadingText", typeof(string), typeof(SObjectSectionHeadingModel));
        public readonly BindableProperty StackLayoutStyleIdProperty = BindableProperty.Create("StackLayoutStyleId", typeof(string), typeof(SObjectComponentModel));

        public string HeadingText {
            get => (string)GetValue(HeadingTextProperty);
            set => SetValue(HeadingTextProperty, value);
        }       
        public string StackLayoutStyleId {
            get => (string)GetValue(StackLayoutStyleIdProperty);
            set => SetValue(StackLayoutStyleIdProperty, value);
        }      
    }
}
