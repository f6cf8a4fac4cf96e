/*
 * Bridges a COM component's outgoing event interface to .NET events. Each handler added to any
 * event gets its own sink object, which is registered with the component's connection point and
 * kept, with the cookie Advise returned, in one list shared by all the events. Init looks up the
 * connection point on the first add. The last remove of a sink of any kind releases that point and
 * drops the list, so the next add looks it up again. Removal finds the first sink whose field for
 * that event holds an equal delegate, unadvises it and takes it out of the list. The accessors and
 * the finalizer all lock on the provider, and Dispose runs the finalizer body directly and then
 * suppresses finalization.
 */
namespace ObvoLix
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _IwodVPNComEvents_EventProvider : _IwodVPNComEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor and not changed afterwards. Init asks it for the connection point
        /// each time the provider goes from holding no connection point to needing one.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per added handler across all the events, each a sink carrying its Advise
        /// cookie and one delegate. It is null before the first add and again after the last
        /// remove. Init sets it and the last remove clears it together with m_ConnectionPoint, so
        /// the remove accessors can test this field while the finalizer tests the other.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no connection point is held. The add accessors test it to decide whether Init
        /// must run, and the last remove releases the runtime wrapper before setting it back to
        /// null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add accessors, under the lock, while m_ConnectionPoint is null. The
        /// connection point is stored before the list is created. If FindConnectionPoint throws
        /// because the container has no point for this interface, neither field is set, so that add
        /// fails and the next add tries the lookup again.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP;
            // Identifier of the outgoing event interface, which the container matches exactly.
            Guid iidEvent = typeof(_IwodVPNComEvents).GUID;
            // The managed declaration of this COM method turns a failing HRESULT into an
            // exception, so ppCP is used only after a successful lookup.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iidEvent, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh, empty list. Sinks from any earlier connection point were dropped together
            // with that point.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each add registers a separate sink. Adding the same handler twice therefore makes two
        /// sinks, each advised, and two removes are needed to undo it. The handler is kept in the
        /// sink's m_StateChangeDelegate field.
        /// </summary>
        public event _IwodVPNComEvents_StateChangeEventHandler StateChange
        {
            add
            {
                // Locks on the provider itself. Every accessor and the finalizer take this same
                // lock, so list edits, Advise, Unadvise and the lazy Init never interleave between
                // threads.
                Monitor.Enter(this);
                try
                {
                    // True on the first add after construction and after the last remove has
                    // released the point. For example, add, remove, add runs Init twice, once for
                    // each add.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // A new sink for each handler rather than one shared sink. Each handler then
                    // has its own cookie and can be unadvised without touching the others.
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    // Advise runs before the sink is listed. If it throws, the sink is never
                    // added, so the list only holds sinks that have a cookie to Unadvise. The
                    // cookie is the only handle Unadvise accepts, so it is kept on the sink it was
                    // issued for.
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    // The new sink holds only this handler; removal later compares against it.
                    helper.m_StateChangeDelegate = value;
                    // Reached only once Advise has returned a cookie. A null value is advised and
                    // listed too, but no remove can ever match it, because the removal test first
                    // requires a non-null delegate field.
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    // Runs on every path, including when Init or Advise throws, so a failed add
                    // never leaves the provider locked.
                    Monitor.Exit(this);
                }
            }
            // Does nothing when no sink is listed or when no sink holds an equal delegate in this
            // event's field. Sinks added through other events are passed over even if the same
            // method was added there.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // Null until the first add and again after the last remove, so a remove before
                    // any add returns without doing anything.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // The count is taken before the loop and includes the sinks of every
                        // event, not only this one. It decides below whether this removal empties
                        // the list.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Delegate equality compares target and method, so a new delegate
                            // built from the same instance and method matches. When the same
                            // handler was added more than once, the sink listed first is the one
                            // removed.
                            if ((helper.m_StateChangeDelegate != null) && helper.m_StateChangeDelegate.Equals(value))
                            {
                                // The sink leaves the list before Unadvise is called. If Unadvise
                                // throws, the sink is already gone, the release below is skipped,
                                // and the exception passes out after the lock is released.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // The cookie saved at add time identifies exactly this sink to the
                                // component.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count still holds the size from before RemoveAt, so a count of 1
                                // means the list is now empty. Example: with a StateChange sink
                                // and a Connected sink listed, removing either one sees count 2
                                // and keeps the point; removing the other then sees count 1 and
                                // releases it.
                                if (count <= 1)
                                {
                                    // Drops the runtime's reference to the connection point. The
                                    // next add gets a new one through Init.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops at the first match. Going on would read past the end,
                                // since the list is now one shorter than count, or would hit the
                                // null list after the last removal.
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Works like the StateChange event, but the handler goes into the sink's
        /// m_ConnectedDelegate field. The connection point and the list are shared with all the
        /// other events, so one Connected handler alone keeps the point held.
        /// </summary>
        public event _IwodVPNComEvents_ConnectedEventHandler Connected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    // Advise runs before the sink is listed here too. Through the out argument,
                    // the cookie is written straight into the sink's own field.
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_ConnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Only m_ConnectedDelegate is compared. A sink added through another
                            // event is passed over while this field is null.
                            if ((helper.m_ConnectedDelegate != null) && helper.m_ConnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Trace: add h to Disconnected while nothing is listed. m_ConnectionPoint is null, so Init
        /// runs, Advise yields a cookie and the list holds one sink. Removing h then sees count 1,
        /// unadvises that cookie and releases the point, leaving both fields null.
        /// </summary>
        public event _IwodVPNComEvents_DisconnectedEventHandler Disconnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_DisconnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Counts the sinks of every event. With only Disconnected sinks listed, it
                        // equals the number of Disconnected handlers still added.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_DisconnectedDelegate != null) && helper.m_DisconnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_SearchDoneDelegate. If handlers of other events are already
        /// listed, Init is skipped and the same connection point is reused.
        /// </summary>
        public event _IwodVPNComEvents_SearchDoneEventHandler SearchDone
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_SearchDoneDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Removing a handler that was never added walks the whole list, finds
                            // nothing, and leaves both the list and the connection point
                            // unchanged.
                            if ((helper.m_SearchDoneDelegate != null) && helper.m_SearchDoneDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_ChannelStartDelegate. If Init throws on a first add, no sink is
        /// created and both fields stay null, so the exception reaches the caller of the +=
        /// expression and nothing needs undoing.
        /// </summary>
        public event _IwodVPNComEvents_ChannelStartEventHandler ChannelStart
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_ChannelStartDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // A sink listed for another event has a null m_ChannelStartDelegate
                            // and is skipped before Equals is called.
                            if ((helper.m_ChannelStartDelegate != null) && helper.m_ChannelStartDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_ChannelStopDelegate. As with every event here, add does not
        /// check for duplicates and remove takes out at most one sink per call.
        /// </summary>
        public event _IwodVPNComEvents_ChannelStopEventHandler ChannelStop
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_ChannelStopDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Removing null never matches. Null fields are skipped first, and
                            // Equals(null) on a non-null delegate is false.
                            if ((helper.m_ChannelStopDelegate != null) && helper.m_ChannelStopDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Duplicate example: adding h twice lists sinks A and B with separate cookies. The first
        /// remove of h takes A at index 0, and the second takes B, which releases the point if
        /// nothing else is listed.
        /// </summary>
        public event _IwodVPNComEvents_UserConnectingEventHandler UserConnecting
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_UserConnectingDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // The scan runs from the front, which is why the sink added earliest
                            // is removed first among equal handlers.
                            if ((helper.m_UserConnectingDelegate != null) && helper.m_UserConnectingDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_UserConnectedDelegate. Each sink object serves exactly one
        /// event, because an add sets only the field for its own event.
        /// </summary>
        public event _IwodVPNComEvents_UserConnectedEventHandler UserConnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_UserConnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Example: the list holds a StateChange sink and then a UserConnected
                        // sink. Removing the UserConnected handler matches at i 1 with count 2, so
                        // the point stays held for the remaining sink.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_UserConnectedDelegate != null) && helper.m_UserConnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_UserDisconnectedDelegate. Its add and remove work like those of
        /// the other events and share their lock.
        /// </summary>
        public event _IwodVPNComEvents_UserDisconnectedEventHandler UserDisconnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    // Advise runs on the caller's thread while the lock is held, so concurrent
                    // adds or removes on any event wait for it to return.
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_UserDisconnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_UserDisconnectedDelegate != null) && helper.m_UserDisconnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_SocksConnectDelegate.
        /// </summary>
        public event _IwodVPNComEvents_SocksConnectEventHandler SocksConnect
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    // If this Advise throws on a first add, Init has already run, so the point and
                    // an empty list stay held. A later remove finds nothing there, a later add
                    // reuses the point, and only the finalizer or Dispose releases it if no sink
                    // is added.
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_SocksConnectDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_SocksConnectDelegate != null) && helper.m_SocksConnectDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_SocksBindDelegate. Adding and removing follow the same cookie
        /// rules as for the other events.
        /// </summary>
        public event _IwodVPNComEvents_SocksBindEventHandler SocksBind
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_SocksBindDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // This can be zero when Init ran but no Advise succeeded. The loop then
                        // does not execute and nothing is released.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_SocksBindDelegate != null) && helper.m_SocksBindDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_IncomingTextDelegate.
        /// </summary>
        public event _IwodVPNComEvents_IncomingTextEventHandler IncomingText
        {
            add
            {
                // Enter stays outside the try, so the Exit in finally runs only once the lock is
                // actually held.
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_IncomingTextDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_IncomingTextDelegate != null) && helper.m_IncomingTextDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_IncomingDataDelegate.
        /// </summary>
        public event _IwodVPNComEvents_IncomingDataEventHandler IncomingData
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_IncomingDataDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // The field is tested before Equals, so null fields are skipped
                            // without calling a method on null.
                            if ((helper.m_IncomingDataDelegate != null) && helper.m_IncomingDataDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_FindMTUDoneDelegate.
        /// </summary>
        public event _IwodVPNComEvents_FindMTUDoneEventHandler FindMTUDone
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_FindMTUDoneDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_FindMTUDoneDelegate != null) && helper.m_FindMTUDoneDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Releasing here ends the connection for every event, not only
                                // this one. A count of 1 shows that no sink of any other event is
                                // left to lose it.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_RelayConnectedDelegate. This add sets only that field on a new
        /// sink, so the sink serves this one event.
        /// </summary>
        public event _IwodVPNComEvents_RelayConnectedEventHandler RelayConnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_RelayConnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_RelayConnectedDelegate != null) && helper.m_RelayConnectedDelegate.Equals(value))
                            {
                                // RemoveAt shifts the later sinks down by one. That does not
                                // matter because the loop breaks right after this match.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_RelayDisconnectedDelegate.
        /// </summary>
        public event _IwodVPNComEvents_RelayDisconnectedEventHandler RelayDisconnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_RelayDisconnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_RelayDisconnectedDelegate != null) && helper.m_RelayDisconnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise takes the cookie from the sink object just removed, not
                                // from the list at index i, so the shift caused by RemoveAt does
                                // not affect it.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_MediatorConnectedDelegate.
        /// </summary>
        public event _IwodVPNComEvents_MediatorConnectedEventHandler MediatorConnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        // Reached only on the first add after construction, after a full release,
                        // or after an earlier Init failed. A failed Init leaves m_ConnectionPoint
                        // null, so this condition is true again next time.
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_MediatorConnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_MediatorConnectedDelegate != null) && helper.m_MediatorConnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_MediatorDisconnectedDelegate.
        /// </summary>
        public event _IwodVPNComEvents_MediatorDisconnectedEventHandler MediatorDisconnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_MediatorDisconnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // Sinks of every event are counted. For example, three Connected sinks and
                        // one MediatorDisconnected sink give count 4, so removing the
                        // MediatorDisconnected handler keeps the point for the three others.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_MediatorDisconnectedDelegate != null) && helper.m_MediatorDisconnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_MediatorExchangeDataDelegate.
        /// </summary>
        public event _IwodVPNComEvents_MediatorExchangeDataEventHandler MediatorExchangeData
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_MediatorExchangeDataDelegate = value;
                    // The sink is listed only after its delegate has been set, so a listed sink
                    // always carries the handler it was added for.
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_MediatorExchangeDataDelegate != null) && helper.m_MediatorExchangeDataDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_UPnPMappingDelegate.
        /// </summary>
        public event _IwodVPNComEvents_UPnPMappingEventHandler UPnPMapping
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_UPnPMappingDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_UPnPMappingDelegate != null) && helper.m_UPnPMappingDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // This branch is reached only after a match, so count is at least
                                // 1 here and the test amounts to count equal to 1.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_DownloadFileDelegate.
        /// </summary>
        public event _IwodVPNComEvents_DownloadFileEventHandler DownloadFile
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_DownloadFileDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // For multicast delegates, equality also compares the invocation
                            // lists. A combined handler is therefore removed only by an equal
                            // combination, not by one of its parts.
                            if ((helper.m_DownloadFileDelegate != null) && helper.m_DownloadFileDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_UploadFileDelegate. Apart from that field, the sink, cookie and
        /// connection point are handled exactly as for every other event.
        /// </summary>
        public event _IwodVPNComEvents_UploadFileEventHandler UploadFile
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_UploadFileDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_UploadFileDelegate != null) && helper.m_UploadFileDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // The component forgets this sink only here, in the finalizer, or
                                // in Dispose. Dropping the sink from the list alone would leave it
                                // registered.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_TransferProgressDelegate.
        /// </summary>
        public event _IwodVPNComEvents_TransferProgressEventHandler TransferProgress
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    // The sink object itself is passed as the callback object, so the component
                    // reaches this event's handler only through the sink registered here.
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_TransferProgressDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_TransferProgressDelegate != null) && helper.m_TransferProgressDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_DoneDelegate.
        /// </summary>
        public event _IwodVPNComEvents_DoneEventHandler Done
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_DoneDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_DoneDelegate != null) && helper.m_DoneDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // With count 1 the list is now empty. Both fields then become null
                                // together, which is the state the constructor leaves.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Trace: a Connected sink C is added, then a VPNRequest sink V, giving the list C, V.
        /// Removing the VPNRequest handler matches at i 1, unadvises V's cookie, and C keeps the
        /// point held.
        /// </summary>
        public event _IwodVPNComEvents_VPNRequestEventHandler VPNRequest
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_VPNRequestDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Only m_VPNRequestDelegate is compared, so a Connected handler passed
                            // here by mistake is not found even if it was added.
                            if ((helper.m_VPNRequestDelegate != null) && helper.m_VPNRequestDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_TCPConnectedDelegate.
        /// </summary>
        public event _IwodVPNComEvents_TCPConnectedEventHandler TCPConnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Skipped whenever a point is held, that is when a sink of any event is
                    // listed, or when Init succeeded but its first Advise failed.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_TCPConnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if ((helper.m_TCPConnectedDelegate != null) && helper.m_TCPConnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The handler is kept in m_TCPDisconnectedDelegate.
        /// </summary>
        public event _IwodVPNComEvents_TCPDisconnectedEventHandler TCPDisconnected
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IwodVPNComEvents_SinkHelper helper = new _IwodVPNComEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_TCPDisconnectedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            // The same matching rule as for the other events applies: the first
                            // listed sink with an equal, non-null delegate in this field.
                            if ((helper.m_TCPDisconnectedDelegate != null) && helper.m_TCPDisconnectedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    // Once released, a later add for any event starts over through
                                    // Init.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Takes the object that raises the events. Nothing is asked of it until the first add runs
        /// Init.
        /// </summary>
        public _IwodVPNComEvents_EventProvider(object container)
        {
            // The cast is checked here, so an object without IConnectionPointContainer fails at
            // construction with InvalidCastException rather than at the first add.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Unadvises every listed sink and releases the connection point, as the last remove does,
        /// so a later add starts again through Init. With no connection point held it does nothing.
        /// </summary>
        ~_IwodVPNComEvents_EventProvider()
        {
            // Takes the same lock as the accessors. When Dispose runs this body, an add or remove
            // already in progress on another thread finishes first.
            Monitor.Enter(this);
            try
            {
                // A non-null point implies a non-null list, since Init and the last remove set and
                // clear them together, so the list is used below without a check.
                if (this.m_ConnectionPoint != null)
                {
                    // At process exit the runtime may already have released its COM wrappers, and
                    // a call on a released wrapper cannot be caught, so the component is left alone
                    // then.
                    if (!Environment.HasShutdownStarted)
                    {
                        // Every listed sink is unadvised, whichever event it was added for. The
                        // list does not change during this loop, so the fixed count stays valid.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IwodVPNComEvents_SinkHelper helper = (_IwodVPNComEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        }
                        // The release comes after all the Unadvise calls, which need the point.
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    }
                    // Clearing and setting both fields to null happen even during shutdown. A
                    // later call therefore finds m_ConnectionPoint null and does nothing.
                    this.m_aEventSinkHelpers.Clear();
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                // Runs even if an Unadvise or the release throws, so the lock is not left held.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs the finalizer body now, on the caller's thread, so every sink is unadvised and the
        /// point released at once, and then stops the GC from running it again. An add after
        /// Dispose works through Init as usual, but the finalizer will no longer clean up what it
        /// registers.
        /// </summary>
        public void Dispose()
        {
            // The body is reached through reflection because a finalizer cannot be called by name.
            // If it throws, Invoke wraps the exception in TargetInvocationException. A second
            // Dispose finds no connection point and returns without effect.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Runs after the call, so if the reflective call throws this is skipped and the GC can
            // still finalize the provider later.
            GC.SuppressFinalize(this);
        }
    }
}
