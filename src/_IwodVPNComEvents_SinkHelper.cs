using System.Runtime.InteropServices;

namespace ObvoLix
{
    /// <summary>
    /// Event sink for the COM source's _IwodVPNComEvents interface. It is hidden from type-library
    /// browsers and exposes no class interface, so COM reaches it only through the event interface
    /// it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IwodVPNComEvents_SinkHelper : _IwodVPNComEvents
    {
        public void StateChange(StatesEnum a)
        {
            // This null check recurs in every event method. An event that arrives with no handler
            // attached returns without doing anything, rather than throwing a
            // NullReferenceException back into the COM caller.
            if (this.m_StateChangeDelegate != null)
            {
                this.m_StateChangeDelegate(a);
            }
        }

        public void Connected(string a, string b, int c)
        {
            if (this.m_ConnectedDelegate != null)
            {
                this.m_ConnectedDelegate(a, b, c);
            }
        }

        public void Disconnected(int a, string b)
        {
            if (this.m_DisconnectedDelegate != null)
            {
                this.m_DisconnectedDelegate(a, b);
            }
        }

        public void SearchDone(string a, int b, int c, string d)
        {
            if (this.m_SearchDoneDelegate != null)
            {
                this.m_SearchDoneDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// The ref bool is passed through by reference, so whatever value the handler writes is the
        /// value the COM source reads after the call returns. If no handler is attached, b comes
        /// back unchanged.
        /// </summary>
        public void ChannelStart(VPNChannel a, ref bool b)
        {
            if (this.m_ChannelStartDelegate != null)
            {
                this.m_ChannelStartDelegate(a, ref b);
            }
        }

        public void ChannelStop(VPNChannel a, int b, string c)
        {
            if (this.m_ChannelStopDelegate != null)
            {
                this.m_ChannelStopDelegate(a, b, c);
            }
        }

        /// <summary>
        /// As with ChannelStart, d goes back to the COM source by reference. With no handler
        /// attached, it keeps the value the source passed in.
        /// </summary>
        public void UserConnecting(VPNChannel a, string b, int c, ref bool d)
        {
            if (this.m_UserConnectingDelegate != null)
            {
                this.m_UserConnectingDelegate(a, b, c, ref d);
            }
        }

        public void UserConnected(VPNChannel a, VPNUser b)
        {
            if (this.m_UserConnectedDelegate != null)
            {
                this.m_UserConnectedDelegate(a, b);
            }
        }

        public void UserDisconnected(VPNChannel a, VPNUser b, int c, string d)
        {
            if (this.m_UserDisconnectedDelegate != null)
            {
                this.m_UserDisconnectedDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// g is the only argument that goes back to the source. The other six are passed by value,
        /// so changes the handler makes to them are not seen.
        /// </summary>
        public void SocksConnect(VPNChannel a, VPNUser b, string c, int d, string e, string f, ref bool g)
        {
            if (this.m_SocksConnectDelegate != null)
            {
                this.m_SocksConnectDelegate(a, b, c, d, e, f, ref g);
            }
        }

        /// <summary>
        /// c, d and g are all passed by reference. The handler can therefore replace the string and
        /// int values that the COM source receives back, as well as the bool.
        /// </summary>
        public void SocksBind(VPNChannel a, VPNUser b, ref string c, ref int d, string e, string f, ref bool g)
        {
            if (this.m_SocksBindDelegate != null)
            {
                this.m_SocksBindDelegate(a, b, ref c, ref d, e, f, ref g);
            }
        }

        public void IncomingText(string a)
        {
            if (this.m_IncomingTextDelegate != null)
            {
                this.m_IncomingTextDelegate(a);
            }
        }

        /// <summary>
        /// The data arrives typed only as object. The handler has to cast it itself, because this
        /// method does no conversion.
        /// </summary>
        public void IncomingData(object a)
        {
            if (this.m_IncomingDataDelegate != null)
            {
                this.m_IncomingDataDelegate(a);
            }
        }

        public void FindMTUDone(int a, int b, string c)
        {
            if (this.m_FindMTUDoneDelegate != null)
            {
                this.m_FindMTUDoneDelegate(a, b, c);
            }
        }

        public void RelayConnected(VPNRelay a, string b, int c, string d)
        {
            if (this.m_RelayConnectedDelegate != null)
            {
                this.m_RelayConnectedDelegate(a, b, c, d);
            }
        }

        public void RelayDisconnected(VPNRelay a, string b, int c, string d)
        {
            if (this.m_RelayDisconnectedDelegate != null)
            {
                this.m_RelayDisconnectedDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// f is returned to the COM source by reference. Without a handler, it stays as supplied.
        /// </summary>
        public void MediatorConnected(string a, int b, string c, string d, string e, ref bool f)
        {
            if (this.m_MediatorConnectedDelegate != null)
            {
                this.m_MediatorConnectedDelegate(a, b, c, d, e, ref f);
            }
        }

        public void MediatorDisconnected(string a, string b)
        {
            if (this.m_MediatorDisconnectedDelegate != null)
            {
                this.m_MediatorDisconnectedDelegate(a, b);
            }
        }

        public void MediatorExchangeData(string a, string b)
        {
            if (this.m_MediatorExchangeDataDelegate != null)
            {
                this.m_MediatorExchangeDataDelegate(a, b);
            }
        }

        public void UPnPMapping(string a, int b, string c, int d)
        {
            if (this.m_UPnPMappingDelegate != null)
            {
                this.m_UPnPMappingDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// Both the string and the bool are passed by reference, so a handler may replace a and set
        /// b for the source. DownloadFile and UploadFile use the same signature.
        /// </summary>
        public void DownloadFile(ref string a, ref bool b)
        {
            if (this.m_DownloadFileDelegate != null)
            {
                this.m_DownloadFileDelegate(ref a, ref b);
            }
        }

        public void UploadFile(ref string a, ref bool b)
        {
            if (this.m_UploadFileDelegate != null)
            {
                this.m_UploadFileDelegate(ref a, ref b);
            }
        }

        public void TransferProgress(int a, int b)
        {
            if (this.m_TransferProgressDelegate != null)
            {
                this.m_TransferProgressDelegate(a, b);
            }
        }

        public void Done(string a, int b, string c)
        {
            if (this.m_DoneDelegate != null)
            {
                this.m_DoneDelegate(a, b, c);
            }
        }

        public void VPNRequest(string a, string b)
        {
            if (this.m_VPNRequestDelegate != null)
            {
                this.m_VPNRequestDelegate(a, b);
            }
        }

        public void TCPConnected(string a)
        {
            if (this.m_TCPConnectedDelegate != null)
            {
                this.m_TCPConnectedDelegate(a);
            }
        }

        public void TCPDisconnected(string a, int b, string c)
        {
            if (this.m_TCPDisconnectedDelegate != null)
            {
                this.m_TCPDisconnectedDelegate(a, b, c);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create sinks. Every handler starts null,
        /// which means each event is dropped until a delegate is assigned to its field.
        /// </summary>
        internal _IwodVPNComEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_StateChangeDelegate = null;
            this.m_ConnectedDelegate = null;
            this.m_DisconnectedDelegate = null;
            this.m_SearchDoneDelegate = null;
            this.m_ChannelStartDelegate = null;
            this.m_ChannelStopDelegate = null;
            this.m_UserConnectingDelegate = null;
            this.m_UserConnectedDelegate = null;
            this.m_UserDisconnectedDelegate = null;
            this.m_SocksConnectDelegate = null;
            this.m_SocksBindDelegate = null;
            this.m_IncomingTextDelegate = null;
            this.m_IncomingDataDelegate = null;
            this.m_FindMTUDoneDelegate = null;
            this.m_RelayConnectedDelegate = null;
            this.m_RelayDisconnectedDelegate = null;
            this.m_MediatorConnectedDelegate = null;
            this.m_MediatorDisconnectedDelegate = null;
            this.m_MediatorExchangeDataDelegate = null;
            this.m_UPnPMappingDelegate = null;
            this.m_DownloadFileDelegate = null;
            this.m_UploadFileDelegate = null;
            this.m_TransferProgressDelegate = null;
            this.m_DoneDelegate = null;
            this.m_VPNRequestDelegate = null;
            this.m_TCPConnectedDelegate = null;
            this.m_TCPDisconnectedDelegate = null;
        }

        /// <summary>
        /// The handler fields are public so that the code attaching to the COM source can assign
        /// them directly. A plain assignment replaces any delegate already held, whereas += would
        /// combine them.
        /// </summary>
        public _IwodVPNComEvents_StateChangeEventHandler m_StateChangeDelegate;

        public _IwodVPNComEvents_ConnectedEventHandler m_ConnectedDelegate;

        public _IwodVPNComEvents_DisconnectedEventHandler m_DisconnectedDelegate;

        public _IwodVPNComEvents_SearchDoneEventHandler m_SearchDoneDelegate;

        public _IwodVPNComEvents_ChannelStartEventHandler m_ChannelStartDelegate;

        public _IwodVPNComEvents_ChannelStopEventHandler m_ChannelStopDelegate;

        public _IwodVPNComEvents_UserConnectingEventHandler m_UserConnectingDelegate;

        public _IwodVPNComEvents_UserConnectedEventHandler m_UserConnectedDelegate;

        public _IwodVPNComEvents_UserDisconnectedEventHandler m_UserDisconnectedDelegate;

        public _IwodVPNComEvents_SocksConnectEventHandler m_SocksConnectDelegate;

        public _IwodVPNComEvents_SocksBindEventHandler m_SocksBindDelegate;

        public _IwodVPNComEvents_IncomingTextEventHandler m_IncomingTextDelegate;

        public _IwodVPNComEvents_IncomingDataEventHandler m_IncomingDataDelegate;

        public _IwodVPNComEvents_FindMTUDoneEventHandler m_FindMTUDoneDelegate;

        public _IwodVPNComEvents_RelayConnectedEventHandler m_RelayConnectedDelegate;

        public _IwodVPNComEvents_RelayDisconnectedEventHandler m_RelayDisconnectedDelegate;

        public _IwodVPNComEvents_MediatorConnectedEventHandler m_MediatorConnectedDelegate;

        public _IwodVPNComEvents_MediatorDisconnectedEventHandler m_MediatorDisconnectedDelegate;

        public _IwodVPNComEvents_MediatorExchangeDataEventHandler m_MediatorExchangeDataDelegate;

        public _IwodVPNComEvents_UPnPMappingEventHandler m_UPnPMappingDelegate;

        public _IwodVPNComEvents_DownloadFileEventHandler m_DownloadFileDelegate;

        public _IwodVPNComEvents_UploadFileEventHandler m_UploadFileDelegate;

        public _IwodVPNComEvents_TransferProgressEventHandler m_TransferProgressDelegate;

        public _IwodVPNComEvents_DoneEventHandler m_DoneDelegate;

        public _IwodVPNComEvents_VPNRequestEventHandler m_VPNRequestDelegate;

        public _IwodVPNComEvents_TCPConnectedEventHandler m_TCPConnectedDelegate;

        public _IwodVPNComEvents_TCPDisconnectedEventHandler m_TCPDisconnectedDelegate;

        /// <summary>
        /// Holds the connection-point cookie for this sink. The constructor sets it to 0 until the
        /// sink is registered, and the same value is needed to unregister it later.
        /// </summary>
        public int m_dwCookie;
    }
}
