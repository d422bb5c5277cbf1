using System.Windows.Forms;
using ObveDex.Mobile.Common;
using ObveDex.Mobile.UIParts;

namespace ObveDex.Mobile.App
{
    internal sealed partial class XSecRoadPageManage : BaseFormPageManage
    {
    }
}
