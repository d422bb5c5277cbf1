namespace ObveDex.Mobile.Cad
{
    /// <summary>An icon marking a point in the CAD view.</summary>
    public class CadIconEntity : CadEntity
    {
    }
}
