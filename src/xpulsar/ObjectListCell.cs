/*
 * Renders one record dictionary as a list cell. Whenever the binding context becomes a dictionary,
 * UpdateLayout builds a horizontal grid row on tablet-like devices or a vertical stack otherwise,
 * and installs it with SetCellContent. Both layouts get one LabelData per entry in fieldNames from
 * the record, objectInfo and, only when ShouldGetLayout is set, the record's page layout.
 * Exceptions raised while rebinding are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;

using Xamarin.Forms;

namespace xpulsar {
    public class ObjectListCell : LUViewCell {
        public virtual SFObjectInfo objectInfo { get; set; }
        public virtual List<string> fieldNames { get; set; }
        public virtual List<string> fieldLabels { get; set; }
        /// <summary>
        /// Width handed to the grid row builder; only the horizontal layout uses it.
        /// </summary>
        public double _listViewWidth;

        /// <summary>
        /// While false, GetPageLayout returns null, so label data is built without a page layout.
        /// </summary>
        public bool ShouldGetLayout { get; set; } = false;

        public ObjectListCell(LUDisposable parentDisposable) : base (parentDisposable) {
        }

        protected override void OnBindingContextChanged() {
            ErrorUtil.MethodTraceBegin();
            try {
                base.OnBindingContextChanged();
                // A null or non-dictionary context leaves the cell's previous content in place.
                var dict = this.BindingContext as IDictionary<string, string>;
                if (dict != null)
                {
                    UpdateLayout(dict); 
                }
            } catch (Exception ex) {
                // TraceEnd below still runs after a caught exception, since it sits outside the
                // try block.
                log.Error($"LUViewCell.OnBindingContextChanged() : {ex}");
            }
            ErrorUtil.TraceEnd();
        }

        private SFLayout GetPageLayout(IDictionary<string, string> dict)
        {
            if (!ShouldGetLayout)
                return null;
            // Requires objectInfo to be set whenever ShouldGetLayout is true.
            string recordTypeName = objectInfo.ObjectType;
            SFLayout ret = LayoutUtil.GetPageLayoutForRecord(dict, recordTypeName);
            return ret;
         }

        protected virtual View createHorizontalLayout(IDictionary<string, string> dict)
        {
            ErrorUtil.MethodTraceBegin();
            var layout = GetPageLayout(dict);
            var labelDatas = LabelData.GetAllLabelDatas(fieldNames, dict, objectInfo, layout);
            var retLayout = ViewUtil.EvenlySpacedLabelGridRow(this, 
                this, labelDatas, _listViewWidth, hasBorders: false,
                isHeader: false);
            ErrorUtil.TraceEnd();
            return retLayout;
        }

        protected virtual View createVerticalLayout(IDictionary<string, string> dict)
        {
            StackLayout ret = new StackLayout();
            ret.VerticalOptions = LayoutOptions.StartAndExpand;
            var layout = GetPageLayout(dict);
            int index = 0;
            var labelDatas = LabelData.GetAllLabelDatas(fieldNames, dict, objectInfo, layout);
            // The loop reads labelDatas and fieldLabels by the same position as fieldNames, so
            // fieldLabels must have an entry for each field after the first.
            ErrorUtil.LUAssert(labelDatas.Count == fieldNames.Count);
            foreach (var fieldstring in fieldNames)
            {
                var firstLayout = new StackLayout();
                firstLayout.Orientation = StackOrientation.Horizontal;
                firstLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                var labelData = labelDatas[index];
                // Link-enabled values are drawn in PulsarBlueColor and get a tap handler below;
                // others use MainTextColor.
                LULabel firstLabel = new LULabel(labelData)  {
                    TextColor = (labelData.IsLinkEnabled ? Setting.Instance.PulsarBlueColor : MainTextColor),
                    FontAttributes = FontAttributes.None,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                if (labelData.IsLinkEnabled)
                {
                    ViewUtil.addLinkTapToLabel(this, firstLabel, labelData, this);
                }
                // The first field is the headline: medium font and no caption. For fieldNames
                // [Name, Phone], row one shows the Name value alone and row two shows the Phone
                // caption followed by its value.
                if (index == 0)
                {
                    firstLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                }
                else
                {
                    LULabel secondLabel = new LULabel();
                    secondLabel.Text = fieldLabels[index];
                    secondLabel.TextColor = LabelTextColor;
                    secondLabel.HorizontalOptions = LayoutOptions.Start;
                    // The caption stays on one line while the value label word-wraps.
                    secondLabel.LineBreakMode = LineBreakMode.NoWrap;
                    firstLayout.Children.Add(secondLabel);
                }
                firstLayout.Children.Add(firstLabel);
                ret.Children.Add(firstLayout);
                index++;
            }
            return ret;
        }


        private void UpdateLayout(IDictionary<string,string>dict)
        {
            ErrorUtil.MethodTraceBegin();
            // The choice is made on every rebind, so each new record rebuilds the whole view.
            View layout = App.isTabletish() ? createHorizontalLayout(dict) :
                createVerticalLayout(dict);
            SetCellContent(layout);
            ErrorUtil.TraceEnd();
        }
    }
}
