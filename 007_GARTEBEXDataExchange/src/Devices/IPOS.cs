// A namespace of the devices that ConnectDevice imports without taking a type from it; declared here so
// that the import resolves.
namespace GARTEBEX.DataExchange.Devices.IPOS { }
