/*
 * Bundles a layout field's info with its display control and that control's parent.
 */
using xpulsar.Util;
using Xamarin.Forms;


namespace xpulsar
{
    public class FieldInfoAndControl
    {
        public SFLayoutFieldInfo fieldInfo { get; set; }
        public View control { get; set; }
        public Element controlParent { get; set; }
    }
}
