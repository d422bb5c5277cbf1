namespace ObveDex.Mobile.UIParts
{
    /// <summary>How a BaseButton reacts: an ordinary button, or one that acts as soon as it is touched.</summary>
    public enum ButtonType
    {
        Normal,
        OnTouch,
        /// <summary>A small button.</summary>
        Small,
        /// <summary>A button that switches between texts (such as Right and Left).</summary>
        ABC,
    }

    /// <summary>Where a button's icon stands beside its text.</summary>
    public enum ImagePosition
    {
        Left,
        Top,
        /// <summary>Before the text, as Left.</summary>
        TopLeftPillar,
    }

    /// <summary>What a page's Cancel button offers (its text in brackets).</summary>
    public enum ButtonCancelType
    {
        /// <summary>The menu ("Menu").</summary>
        Menu,
        /// <summary>Stopping a measurement, or leaving ("Esc").</summary>
        ReDist,
        /// <summary>Ending the module ("Quit").</summary>
        Terminate,
        /// <summary>Going back a page ("Back").</summary>
        Prev,
        /// <summary>Going back to the page entered from ("Back").</summary>
        Back,
        /// <summary>Closing the pages ("Close").</summary>
        Close,
        /// <summary>Going back a page ("Back").</summary>
        Right,
        /// <summary>Going back a page ("Back").</summary>
        PrevPage,
        /// <summary>Leaving without taking the changes ("Cancel").</summary>
        Cancel,
        /// <summary>Leaving ("Cancel").</summary>
        Cancel_E,
        /// <summary>Only leaving, nothing else offered ("Cancel").</summary>
        CancelOnly,
        /// <summary>Taking back the changes made ("Undo").</summary>
        Undo,
        /// <summary>No text.</summary>
        None,
    }

    /// <summary>What a page's OK button does (its text in brackets).</summary>
    public enum ButtonOKType
    {
        /// <summary>Confirm ("OK").</summary>
        OK,
        /// <summary>Measure a distance ("MSR").</summary>
        MSR,
        /// <summary>Take the settings ("OK").</summary>
        Setup,
        /// <summary>Go on to the next page ("Next").</summary>
        Next,
        /// <summary>Go on to measuring ("Meas").</summary>
        Measure,
        /// <summary>Go on to staking the point out ("Stakeout").</summary>
        Stakeout,
        /// <summary>Go on to the next page ("Next").</summary>
        RightEnd,
        /// <summary>Go on to the next page ("Next").</summary>
        NextPage,
        /// <summary>Go on to the next page, a measuring one ("Next").</summary>
        NextMeasurePage,
        /// <summary>Take the changes ("Save").</summary>
        Save,
        /// <summary>Go on to the next page ("Next").</summary>
        NextArrow,
        /// <summary>Go on to measuring ("Meas").</summary>
        MEASURE_O,
        /// <summary>Confirm ("OK").</summary>
        Ok,
        /// <summary>Survey ("Survey").</summary>
        Survey,
        /// <summary>Survey again ("Resurvey").</summary>
        Resurvey,
        /// <summary>No text.</summary>
        None,
    }

    /// <summary>What a ComboBoxDistance holds.</summary>
    public enum ComboBoxDistanceType
    {
        Default,
        /// <summary>A long distance, such as a search radius around the station.</summary>
        Long,
        /// <summary>A length in metres.</summary>
        ComboBoxDist_Length_M,
        /// <summary>A height difference (may be negative).</summary>
        OffsetHeight,
        /// <summary>A ratio in percent, not a distance.</summary>
        Percent,
        Normal,
        Plane,
        Width,
        Length,
        Height,
        Distance,
        Zero,
        Category,
        DirectionCoord,
        Instrument,
        Target,
        HtInstHeight,
        HtRefHeight,
        StackLength,
        StakeHeight,
    }

    /// <summary>
    /// The instrument mark a page shows. On a page with a map it is the map's "TS" button, which calls
    /// the page's OnButtonTSClicked (station setup): at the map's top right corner, at its top left
    /// corner (Left), or not shown (Hide).
    /// </summary>
    public enum MapTsType
    {
        None,
        Dist,
        /// <summary>The TS button at the map's top left corner.</summary>
        Left,
        /// <summary>No TS button.</summary>
        Hide,
        /// <summary>As None.</summary>
        Normal = None,
        /// <summary>As None.</summary>
        A = None,
        /// <summary>As None.</summary>
        Right = None,
        /// <summary>As None.</summary>
        Map = None,
        /// <summary>As None.</summary>
        Stakeout = None,
        /// <summary>As Hide.</summary>
        Invisible = Hide,
    }

    /// <summary>Which characters a ComboBoxString takes: single-byte only, half-width only, or any.</summary>
    public enum StringType
    {
        Single,
        HalfOnly,
        Both,
        Enable,
        TwoByte,
        ZenKaku,
        UNICODE,
    }

    /// <summary>What a ComboBoxString holds: a point name, a fixed choice, or any text.</summary>
    public enum ComboBoxStringType
    {
        PointName,
        Noting,
        Normal,
        None,
    }
}
