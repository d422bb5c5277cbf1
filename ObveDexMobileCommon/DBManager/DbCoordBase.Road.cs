namespace ObveDex.Mobile.DBManager
{
    /// <summary>The naming part of a point of the job.</summary>
    public partial class DbCoordinate
    {
        /// <summary>The point's name and type (the point itself).</summary>
        public DbCoordBase PointCtrl
        {
            get { return this; }
        }
    }
}
