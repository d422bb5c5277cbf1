// Framework namespaces that this module's files import without taking a type from them; declared here
// so that the imports resolve.
namespace ObveDex.Mobile.AppUnit.DataCenter { }
namespace ObveDex.Mobile.Common.Survey { }
