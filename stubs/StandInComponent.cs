// Stand-in for the COM component, which has no server on this machine. It is the component's
// connection point container, hands out its connection point as a COM object built on a vtable of
// its own, fires events on the advised sinks, and creates and disposes the event provider the way
// the runtime does for a real component.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ObvoLix.Stubs
{
    public class StandInComponent : IConnectionPointContainer
    {
        public const int CONNECT_E_NOCONNECTION = unchecked((int) 0x80040200);
        private const int E_NOTIMPL = unchecked((int) 0x80004001);
        private const int E_NOINTERFACE = unchecked((int) 0x80004002);
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        private delegate int QueryInterfaceMethod(IntPtr self, ref Guid iid, out IntPtr ppv);
        private delegate uint CountMethod(IntPtr self);
        private delegate int OutPointerMethod(IntPtr self, IntPtr result);
        private delegate int AdviseMethod(IntPtr self, IntPtr sink, out int cookie);
        private delegate int UnadviseMethod(IntPtr self, int cookie);

        // The vtable's delegates stay reachable for the life of the process, so no function
        // pointer in it goes stale. Slots: IUnknown's three, then IConnectionPoint's five.
        private static readonly Delegate[] s_Methods =
        {
            new QueryInterfaceMethod(OnQueryInterface),
            new CountMethod(OnAddRef),
            new CountMethod(OnRelease),
            new OutPointerMethod(NotImplemented),
            new OutPointerMethod(NotImplemented),
            new AdviseMethod(OnAdvise),
            new UnadviseMethod(OnUnadvise),
            new OutPointerMethod(NotImplemented),
        };
        private static readonly IntPtr s_VTable = BuildVTable();

        // Components whose connection point has a count above zero. Rooting them here keeps the
        // wrapper handed out reachable, so the garbage collector can't finalize it before the
        // provider that still uses it.
        private static readonly HashSet<StandInComponent> s_Held = new HashSet<StandInComponent>();

        private readonly SortedDictionary<int, _IwodVPNComEvents> m_Sinks = new SortedDictionary<int, _IwodVPNComEvents>();
        private int m_LastCookie;
        // The connection point as a COM object: the vtable pointer, then a weak handle to this
        // component. The runtime may release it to zero and query it again, so it is never freed.
        private readonly IntPtr m_Unknown;
        private int m_RefCount;
        private IConnectionPoint m_Point;
        private _IwodVPNComEvents_Event m_Events;

        public StandInComponent()
        {
            this.m_Unknown = Marshal.AllocHGlobal(2 * IntPtr.Size);
            Marshal.WriteIntPtr(this.m_Unknown, s_VTable);
            Marshal.WriteIntPtr(this.m_Unknown, IntPtr.Size, GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak)));
        }

        /// <summary>
        /// The events of this component, through the provider that the event interface's
        /// ComEventInterface attribute names, created once as the runtime does.
        /// </summary>
        public _IwodVPNComEvents_Event Events
        {
            get
            {
                if (this.m_Events == null)
                {
                    ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute) typeof(_IwodVPNComEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
                    this.m_Events = (_IwodVPNComEvents_Event) Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
                }
                return this.m_Events;
            }
        }

        /// <summary>
        /// Releases the component: its provider is disposed, as the runtime does.
        /// </summary>
        public void Release()
        {
            if (this.m_Events != null)
            {
                ((IDisposable) this.m_Events).Dispose();
                this.m_Events = null;
            }
        }

        public int SinkCount
        {
            get { return this.m_Sinks.Count; }
        }

        public bool HoldsConnectionPoint
        {
            get { return this.m_RefCount > 0; }
        }

        /// <summary>
        /// Fires one event: the call runs on every advised sink in the order they were advised.
        /// </summary>
        public void Fire(Action<_IwodVPNComEvents> call)
        {
            foreach (_IwodVPNComEvents sink in new List<_IwodVPNComEvents>(this.m_Sinks.Values))
            {
                call(sink);
            }
        }

        public virtual void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_IwodVPNComEvents).GUID)
            {
                throw new COMException("No connection point for this interface", CONNECT_E_NOCONNECTION);
            }
            if (this.m_Point == null)
            {
                this.m_Point = (IConnectionPoint) Marshal.GetObjectForIUnknown(this.m_Unknown);
            }
            ppCP = this.m_Point;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        private static IntPtr BuildVTable()
        {
            IntPtr vtable = Marshal.AllocHGlobal(s_Methods.Length * IntPtr.Size);
            for (int i = 0; i < s_Methods.Length; i++)
            {
                Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(s_Methods[i]));
            }
            return vtable;
        }

        private static StandInComponent From(IntPtr self)
        {
            return (StandInComponent) GCHandle.FromIntPtr(Marshal.ReadIntPtr(self, IntPtr.Size)).Target;
        }

        private static int OnQueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            if (iid == IID_IUnknown || iid == typeof(IConnectionPoint).GUID)
            {
                OnAddRef(self);
                ppv = self;
                return 0;
            }
            ppv = IntPtr.Zero;
            return E_NOINTERFACE;
        }

        private static uint OnAddRef(IntPtr self)
        {
            StandInComponent component = From(self);
            if (component.m_RefCount++ == 0)
            {
                s_Held.Add(component);
            }
            return (uint) component.m_RefCount;
        }

        // At zero the wrapper is let go, so the next lookup asks the runtime for a new one.
        private static uint OnRelease(IntPtr self)
        {
            StandInComponent component = From(self);
            if (--component.m_RefCount == 0)
            {
                s_Held.Remove(component);
                component.m_Point = null;
            }
            return (uint) component.m_RefCount;
        }

        private static int OnAdvise(IntPtr self, IntPtr sink, out int cookie)
        {
            StandInComponent component = From(self);
            cookie = ++component.m_LastCookie;
            component.m_Sinks.Add(cookie, (_IwodVPNComEvents) Marshal.GetObjectForIUnknown(sink));
            return 0;
        }

        private static int OnUnadvise(IntPtr self, int cookie)
        {
            return From(self).m_Sinks.Remove(cookie) ? 0 : CONNECT_E_NOCONNECTION;
        }

        private static int NotImplemented(IntPtr self, IntPtr result)
        {
            return E_NOTIMPL;
        }
    }
}
