// Stand-in for LinkOS.Plugin.Abstractions (not served): the interfaces that DiscoveringPrinter
// names. No job uses DiscoveringPrinter; they only let it compile.
namespace LinkOS.Plugin.Abstractions
{
    public delegate void FoundPrinterHandler(IDiscoveryHandler handler, IDiscoveredPrinter printer);

    public delegate void DiscoveryFinishedHandler(IDiscoveryHandler handler);

    public interface IConnection
    {
        bool IsConnected { get; }
        void Open();
        void Close();
        void Write(byte[] data);
    }

    public interface IDiscoveredPrinter
    {
        string Address { get; }
        IConnection Connection { get; }
    }

    public interface IDiscoveryHandler
    {
        event FoundPrinterHandler OnFoundPrinter;
        event DiscoveryFinishedHandler OnDiscoveryFinished;
    }

    public interface IDiscoveryHandlerFactory
    {
        IDiscoveryHandler GetInstance();
    }

    public interface IBluetoothDiscoverer
    {
    }

    public interface IPrinterStatus
    {
        bool IsReadyToPrint { get; }
        string Status { get; }
        int NumberOfFormatsInReceiveBuffer { get; }
    }

    public interface IZebraPrinter
    {
        IPrinterStatus CurrentStatus { get; }
    }

    public interface IZebraPrinterFactory
    {
        IZebraPrinter GetInstance(IConnection connection);
    }
}
