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

    /// <summary>What a page's Cancel button offers.</summary>
    public enum ButtonCancelType
    {
        Menu,
        ReDist,
    }

    /// <summary>What a page's OK button does.</summary>
    public enum ButtonOKType
    {
        OK,
        MSR,
    }

    /// <summary>The instrument mark a page shows.</summary>
    public enum MapTsType
    {
        None,
        Dist,
    }
}
