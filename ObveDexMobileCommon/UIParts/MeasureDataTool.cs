namespace ObveDex.Mobile.UIParts
{
    /// <summary>
    /// A page of results a measuring page shows in its four rows: for each row a title (ListTitleF1, with
    /// ListTitleF2 naming it), what kind of value it is (ListViewType) and the value as text
    /// (ListMsrF1Data). The page's own pages (MeasurePageIndex) are filled by the page itself.
    /// </summary>
    public class MeasureDataTool
    {
        /// <summary>The number of rows of a page.</summary>
        public const int RowCount = 4;

        /// <summary>Titles a row can take by name.</summary>
        public enum Title
        {
            None,
            HorizontalAngle,
            VerticalAngle,
            SlopeDistance,
            HorizontalDistance,
        }

        /// <summary>The kind of value of a row.</summary>
        public enum MeasureViewType
        {
            None,
            HA,
            HD,
            /// <summary>An offset or height difference worked out by the page.</summary>
            OffsetH,
        }

        /// <summary>Which page of results is shown.</summary>
        public enum MeasurePageIndexType
        {
            /// <summary>The instrument's observation: HA, VA, SD, HD.</summary>
            Main,
            /// <summary>A page of the measuring page's own.</summary>
            Optional,
            /// <summary>A second page of the measuring page's own.</summary>
            User2,
        }

        public MeasureDataTool()
        {
            ListTitleF1 = new string[RowCount];
            ListTitleF2 = new Title[RowCount];
            ListViewType = new MeasureViewType[RowCount];
            ListMsrF1Data = new string[RowCount];
            for (int i = 0; i < RowCount; i++)
            {
                ListTitleF1[i] = string.Empty;
                ListMsrF1Data[i] = string.Empty;
            }
        }

        /// <summary>The title shown in each row.</summary>
        public string[] ListTitleF1 { get; private set; }

        /// <summary>The title of each row by name.</summary>
        public Title[] ListTitleF2 { get; private set; }

        /// <summary>The kind of value of each row.</summary>
        public MeasureViewType[] ListViewType { get; private set; }

        /// <summary>The value shown in each row, as text.</summary>
        public string[] ListMsrF1Data { get; private set; }

        /// <summary>Which page this is.</summary>
        public MeasurePageIndexType MeasurePageIndex { get; set; }

        /// <summary>Gives the rows the titles of the instrument's observation: HA, VA, SD, HD.</summary>
        public void SetDefaultTitleString()
        {
            Title[] titles = { Title.HorizontalAngle, Title.VerticalAngle, Title.SlopeDistance, Title.HorizontalDistance };
            for (int i = 0; i < RowCount; i++)
            {
                ListTitleF2[i] = titles[i];
                ListTitleF1[i] = TitleText(titles[i]);
            }
        }

        /// <summary>The text of a title.</summary>
        private static string TitleText(Title title)
        {
            switch (title)
            {
                case Title.HorizontalAngle:
                    return "HA";
                case Title.VerticalAngle:
                    return "VA";
                case Title.SlopeDistance:
                    return "SD";
                case Title.HorizontalDistance:
                    return "HD";
                default:
                    return string.Empty;
            }
        }
    }
}
