namespace ObveDex.Mobile.UIParts
{
    /// <summary>How a BaseButton reacts: an ordinary button, or one that acts as soon as it is touched.</summary>
    public enum ButtonType
    {
        Normal,
        OnTouch,
    }

    /// <summary>Where a button's icon stands beside its text.</summary>
    public enum ImagePosition
    {
        Left,
        Top,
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
    }

    /// <summary>What a ComboBoxDistance holds.</summary>
    public enum ComboBoxDistanceType
    {
        Default,
        /// <summary>A long distance, such as a search radius around the station.</summary>
        Long,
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
    }
}
