// Framework namespaces that this module's files import without taking a type from them; declared here
// so that the imports resolve.
namespace ObveDex.Mobile.AppCmn { }
namespace ObveDex.Mobile.Stakeout { }
namespace ObveDex.Mobile.Common.Setting { }
namespace ObveDex.Mobile.DataEdit { }
namespace ObveDex.Mobile.File { }
namespace ObveDex.Mobile.Config { }
namespace ObveDex.Mobile.ManagedTDS { }
namespace ObveDex.Mobile.Logger { }
namespace ObveDex.Mobile.RM { }
namespace ObveDex.Mobile.Data { }
