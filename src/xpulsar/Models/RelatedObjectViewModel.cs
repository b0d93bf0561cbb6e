/*
 * Represents one row of a related list. It wraps a record dictionary together with the column
 * keys, object information and column labels. In the constructor it derives the alternating row
 * color, the per-column LabelData built against the record's page layout, and the column count as
 * a string. All of these values are computed once, so changing ParentModel or FieldNames afterward
 * does not update them.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Internals;
using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar.Models
{
	public class RelatedObjectViewModel : PulsarBaseViewModel
	{

        public readonly BindableProperty CellBackgroundColorProperty =  BindableProperty.Create(nameof(CellBackgroundColor), typeof(Color), typeof(RelatedObjectViewModel));
        public readonly BindableProperty NumberOfColumnsProperty =  BindableProperty.Create(nameof(NumberOfColumns), typeof(string), typeof(RelatedObjectViewModel));

        public IDictionary<string, string> ParentModel;
        private SFObjectInfo ObjectInfo;
        private List<string> FieldNames;
        public List<string> ColumnLabels;
        public List<LabelData> LabelInfo;

        public RelatedObjectViewModel(IDictionary<string, string> parentModel, List<string> columnKeys, SFObjectInfo objectInfo, List<string> columnLabels)
        {
            ParentModel = parentModel;
            ObjectInfo = objectInfo;
            FieldNames = columnKeys;
            ColumnLabels = columnLabels;
            // The order of these steps matters: the row color reads ParentModel, the label data
            // needs FieldNames and ObjectInfo, and the column count needs LabelInfo.
            CellBackgroundColor = IsEvenRow() ? PulsarStyle.ListViewCellEvenRowBackgroundColor : PulsarStyle.ListViewCellOddRowBackgroundColor;
            LabelInfo = CreateLabelInfo();
            NumberOfColumns = LabelInfo.Count.ToString();
        }

        private List<LabelData> CreateLabelInfo()
        {
            var pageLayout = LayoutUtil.GetPageLayoutForRecord(ParentModel,ObjectInfo.ObjectType);
            return LabelData.GetAllLabelDatas(FieldNames, ParentModel, ObjectInfo, pageLayout);
        }

        /// <summary>
        /// Parses the "__index" entry of the record. For example, "4" is even and "7" is odd. A
        /// missing key leaves the index at 0 and counts as even. An unparsable value is logged and
        /// counts as odd, and so does a null model.
        /// </summary>
        private bool IsEvenRow()
        {
            if (ParentModel == null)
            {
                return false;
            }
            int index = 0;
            if (ParentModel.TryGetValue("__index", out var indexString) && !Int32.TryParse(indexString, out index))
            {
                log.Error("LoadDataIfNecessary: item with no index!!");
                return false;
            }
            return index % 2 == 0;
        }

        public Color CellBackgroundColor
        {
            get => (Color) GetValue(CellBackgroundColorProperty);
            set => SetValue(CellBackgroundColorProperty, value);
        }

        public string NumberOfColumns
        {
            get => (string)GetValue(NumberOfColumnsProperty);
            set => SetValue(NumberOfColumnsProperty, value);
        }

    }
}
