/*
 * Declares the component's outgoing event interface, the .NET event interface that callers
 * subscribe to, and one delegate type per event. The ComEventInterface attribute ties the two
 * interfaces together and names the provider class, and StandInComponent.Events reads that
 * attribute to create the provider. Subscribing a delegate to an event of _IwodVPNComEvents_Event
 * gets a sink advised on the connection point found by this interface's GUID. When the component
 * calls an interface method on that sink, the delegate for that event runs. Parameters passed by
 * ref carry a handler's writes back to the component.
 */
using System.Runtime.InteropServices;

namespace ObvoLix
{
    /// <summary>
    /// The component's outgoing event interface. The component calls these methods on every sink
    /// advised on its connection point; the GUID is the identifier that Init asks the container
    /// for.
    /// </summary>
    [Guid("3607E98A-C816-486C-AEC9-A64C8FDEAB6D")]
    public interface _IwodVPNComEvents
    {
        /// <summary>
        /// StatesEnum declares no members, so any value passed here is only a number cast to the
        /// enum.
        /// </summary>
        void StateChange(StatesEnum a);

        void Connected(string a, string b, int c);

        void Disconnected(int a, string b);

        void SearchDone(string a, int b, int c, string d);

        /// <summary>
        /// ChannelStart's b is ref: whatever a handler leaves in it is what the caller reads after
        /// the call, as the example shows when its handler sets it to true.
        /// </summary>
        void ChannelStart(VPNChannel a, ref bool b);

        void ChannelStop(VPNChannel a, int b, string c);

        void UserConnecting(VPNChannel a, string b, int c, ref bool d);

        void UserConnected(VPNChannel a, VPNUser b);

        void UserDisconnected(VPNChannel a, VPNUser b, int c, string d);

        void SocksConnect(VPNChannel a, VPNUser b, string c, int d, string e, string f, ref bool g);

        /// <summary>
        /// SocksBind hands back three values: c, d and g. In the tests a handler given
        /// "asked-host", 1080 and false returns "bound-host", 4000 and true.
        /// </summary>
        void SocksBind(VPNChannel a, VPNUser b, ref string c, ref int d, string e, string f, ref bool g);

        void IncomingText(string a);

        void IncomingData(object a);

        void FindMTUDone(int a, int b, string c);

        void RelayConnected(VPNRelay a, string b, int c, string d);

        void RelayDisconnected(VPNRelay a, string b, int c, string d);

        void MediatorConnected(string a, int b, string c, string d, string e, ref bool f);

        void MediatorDisconnected(string a, string b);

        void MediatorExchangeData(string a, string b);

        void UPnPMapping(string a, int b, string c, int d);

        /// <summary>
        /// DownloadFile and UploadFile share one shape of two ref parameters; if the advised sink
        /// has no handler for the event, both come back unchanged.
        /// </summary>
        void DownloadFile(ref string a, ref bool b);

        void UploadFile(ref string a, ref bool b);

        void TransferProgress(int a, int b);

        void Done(string a, int b, string c);

        void VPNRequest(string a, string b);

        void TCPConnected(string a);

        void TCPDisconnected(string a, int b, string c);
    }

    /// <summary>
    /// The events a .NET caller subscribes to. The attribute names the provider that implements
    /// them, which is how the runtime creates the provider for a component object.
    /// </summary>
    [ComEventInterface(typeof(_IwodVPNComEvents), typeof(_IwodVPNComEvents_EventProvider))]
    public interface _IwodVPNComEvents_Event
    {
        /// <summary>
        /// Each event's delegate type below repeats the parameter list of the interface method with
        /// the same name, ref modifiers included, since a handler receives the arguments of that
        /// method.
        /// </summary>
        event _IwodVPNComEvents_StateChangeEventHandler StateChange;

        event _IwodVPNComEvents_ConnectedEventHandler Connected;

        event _IwodVPNComEvents_DisconnectedEventHandler Disconnected;

        event _IwodVPNComEvents_SearchDoneEventHandler SearchDone;

        /// <summary>
        /// Handlers added here run once per ChannelStart call, one sink at a time, in the order the
        /// sinks were advised.
        /// </summary>
        event _IwodVPNComEvents_ChannelStartEventHandler ChannelStart;

        event _IwodVPNComEvents_ChannelStopEventHandler ChannelStop;

        event _IwodVPNComEvents_UserConnectingEventHandler UserConnecting;

        event _IwodVPNComEvents_UserConnectedEventHandler UserConnected;

        event _IwodVPNComEvents_UserDisconnectedEventHandler UserDisconnected;

        event _IwodVPNComEvents_SocksConnectEventHandler SocksConnect;

        event _IwodVPNComEvents_SocksBindEventHandler SocksBind;

        event _IwodVPNComEvents_IncomingTextEventHandler IncomingText;

        event _IwodVPNComEvents_IncomingDataEventHandler IncomingData;

        event _IwodVPNComEvents_FindMTUDoneEventHandler FindMTUDone;

        event _IwodVPNComEvents_RelayConnectedEventHandler RelayConnected;

        event _IwodVPNComEvents_RelayDisconnectedEventHandler RelayDisconnected;

        event _IwodVPNComEvents_MediatorConnectedEventHandler MediatorConnected;

        event _IwodVPNComEvents_MediatorDisconnectedEventHandler MediatorDisconnected;

        event _IwodVPNComEvents_MediatorExchangeDataEventHandler MediatorExchangeData;

        event _IwodVPNComEvents_UPnPMappingEventHandler UPnPMapping;

        /// <summary>
        /// If DownloadFile has several handlers, each in its own sink, the second sees what the
        /// first wrote, because Fire passes the same ref locals to every sink in turn.
        /// </summary>
        event _IwodVPNComEvents_DownloadFileEventHandler DownloadFile;

        event _IwodVPNComEvents_UploadFileEventHandler UploadFile;

        event _IwodVPNComEvents_TransferProgressEventHandler TransferProgress;

        event _IwodVPNComEvents_DoneEventHandler Done;

        event _IwodVPNComEvents_VPNRequestEventHandler VPNRequest;

        event _IwodVPNComEvents_TCPConnectedEventHandler TCPConnected;

        event _IwodVPNComEvents_TCPDisconnectedEventHandler TCPDisconnected;
    }

    /// <summary>
    /// There is one delegate type per event, and a handler must match its signature exactly, so a
    /// lambda with ref parameters has to spell out every parameter type.
    /// </summary>
    public delegate void _IwodVPNComEvents_StateChangeEventHandler(StatesEnum a);

    public delegate void _IwodVPNComEvents_ConnectedEventHandler(string a, string b, int c);

    public delegate void _IwodVPNComEvents_DisconnectedEventHandler(int a, string b);

    public delegate void _IwodVPNComEvents_SearchDoneEventHandler(string a, int b, int c, string d);

    public delegate void _IwodVPNComEvents_ChannelStartEventHandler(VPNChannel a, ref bool b);

    public delegate void _IwodVPNComEvents_ChannelStopEventHandler(VPNChannel a, int b, string c);

    public delegate void _IwodVPNComEvents_UserConnectingEventHandler(VPNChannel a, string b, int c, ref bool d);

    public delegate void _IwodVPNComEvents_UserConnectedEventHandler(VPNChannel a, VPNUser b);

    public delegate void _IwodVPNComEvents_UserDisconnectedEventHandler(VPNChannel a, VPNUser b, int c, string d);

    public delegate void _IwodVPNComEvents_SocksConnectEventHandler(VPNChannel a, VPNUser b, string c, int d, string e, string f, ref bool g);

    /// <summary>
    /// The seven parameters keep the interface method's order; c, d and g are the only ones a
    /// handler can change for the caller.
    /// </summary>
    public delegate void _IwodVPNComEvents_SocksBindEventHandler(VPNChannel a, VPNUser b, ref string c, ref int d, string e, string f, ref bool g);

    public delegate void _IwodVPNComEvents_IncomingTextEventHandler(string a);

    public delegate void _IwodVPNComEvents_IncomingDataEventHandler(object a);

    public delegate void _IwodVPNComEvents_FindMTUDoneEventHandler(int a, int b, string c);

    public delegate void _IwodVPNComEvents_RelayConnectedEventHandler(VPNRelay a, string b, int c, string d);

    public delegate void _IwodVPNComEvents_RelayDisconnectedEventHandler(VPNRelay a, string b, int c, string d);

    public delegate void _IwodVPNComEvents_MediatorConnectedEventHandler(string a, int b, string c, string d, string e, ref bool f);

    public delegate void _IwodVPNComEvents_MediatorDisconnectedEventHandler(string a, string b);

    public delegate void _IwodVPNComEvents_MediatorExchangeDataEventHandler(string a, string b);

    public delegate void _IwodVPNComEvents_UPnPMappingEventHandler(string a, int b, string c, int d);

    public delegate void _IwodVPNComEvents_DownloadFileEventHandler(ref string a, ref bool b);

    public delegate void _IwodVPNComEvents_UploadFileEventHandler(ref string a, ref bool b);

    public delegate void _IwodVPNComEvents_TransferProgressEventHandler(int a, int b);

    public delegate void _IwodVPNComEvents_DoneEventHandler(string a, int b, string c);

    public delegate void _IwodVPNComEvents_VPNRequestEventHandler(string a, string b);

    public delegate void _IwodVPNComEvents_TCPConnectedEventHandler(string a);

    /// <summary>
    /// TCPDisconnected has the same shape as Done, yet the two are separate delegate types, so a
    /// Done delegate can't be added to this event without wrapping it.
    /// </summary>
    public delegate void _IwodVPNComEvents_TCPDisconnectedEventHandler(string a, int b, string c);
}
