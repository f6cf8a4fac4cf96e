/*
 * xUnit tests of subscribing through the component's event provider. Each test runs on a new
 * instance, so it starts with a fresh component and an empty calls list. Handlers append one
 * string per call, and assertions compare the whole list in order. The tests check how adding and
 * removing handlers changes the advised sink count and whether the connection point is held, that
 * ref values written by a handler reach the caller of Fire, and what Release and a failing
 * FindConnectionPoint do. Most tests remove their handlers at the end so the connection point
 * count drops back to zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ObvoLix.Stubs;
using Xunit;

namespace ObvoLix.Tests
{
    public class EventProviderTests
    {
        private readonly StandInComponent component = new StandInComponent();
        private readonly List<string> calls = new List<string>();

        private void OnConnected(string host, string user, int port)
        {
            this.calls.Add("Connected " + host + " " + user + " " + port);
        }

        private void OnTransferProgress(int done, int total)
        {
            this.calls.Add("TransferProgress " + done + "/" + total);
        }

        [Fact]
        public void Subscribe_LooksUpTheConnectionPointOnTheFirstAddAndAdvisesASinkPerHandler()
        {
            _IwodVPNComEvents_Event events = this.component.Events;
            // Creating the provider alone does not look up the connection point; the first add
            // does.
            Assert.False(this.component.HoldsConnectionPoint);

            events.Connected += this.OnConnected;
            events.TransferProgress += this.OnTransferProgress;

            Assert.True(this.component.HoldsConnectionPoint);
            // One sink is advised per added handler, even though the two handlers are for
            // different events.
            Assert.Equal(2, this.component.SinkCount);
            events.Connected -= this.OnConnected;
            events.TransferProgress -= this.OnTransferProgress;
        }

        [Fact]
        public void Deliver_RunsTheHandlerAndHandsByRefValuesBackToTheComponent()
        {
            VPNChannel channel = new VPNChannel();
            _IwodVPNComEvents_SocksBindEventHandler handler = (VPNChannel a, VPNUser b, ref string host, ref int port, string e, string f, ref bool allow) =>
            {
                // With the values passed below this records "asked-host:1080 e f False True"; the
                // last part is True because the same channel object is handed through.
                this.calls.Add(host + ":" + port + " " + e + " " + f + " " + allow + " " + (a == channel));
                host = "bound-host";
                port = 4000;
                allow = true;
            };
            this.component.Events.SocksBind += handler;
            this.component.Events.Connected += this.OnConnected;

            string boundHost = "asked-host";
            int boundPort = 1080;
            bool allowed = false;
            this.component.Fire(sink => sink.SocksBind(channel, new VPNUser(), ref boundHost, ref boundPort, "e", "f", ref allowed));
            this.component.Fire(sink => sink.Connected("server", "alice", 1194));

            Assert.Equal(new[] { "asked-host:1080 e f False True", "Connected server alice 1194" }, this.calls);
            Assert.Equal("bound-host", boundHost);
            Assert.Equal(4000, boundPort);
            Assert.True(allowed);
            this.component.Events.SocksBind -= handler;
            this.component.Events.Connected -= this.OnConnected;
        }

        [Fact]
        public void Unsubscribe_LastRemovalReleasesTheConnectionPointAndTheNextAddLooksItUpAgain()
        {
            this.component.Events.Connected += this.OnConnected;
            this.component.Events.Connected -= this.OnConnected;

            Assert.Equal(0, this.component.SinkCount);
            Assert.False(this.component.HoldsConnectionPoint);
            // With no sink left, Fire calls nothing, so calls stays empty.
            this.component.Fire(sink => sink.Connected("server", "alice", 1194));
            Assert.Empty(this.calls);

            this.component.Events.Connected += this.OnConnected;
            Assert.True(this.component.HoldsConnectionPoint);
            this.component.Fire(sink => sink.Connected("server", "bob", 443));
            Assert.Equal(new[] { "Connected server bob 443" }, this.calls);
            this.component.Events.Connected -= this.OnConnected;
            Assert.False(this.component.HoldsConnectionPoint);
        }

        [Fact]
        public void Release_DisposesTheProviderUnadvisingEverySinkAndReleasingTheConnectionPoint()
        {
            this.component.Events.Connected += this.OnConnected;
            this.component.Events.TransferProgress += this.OnTransferProgress;

            // No handler is removed by hand: disposing the provider must unadvise both sinks and
            // release the connection point.
            this.component.Release();

            Assert.Equal(0, this.component.SinkCount);
            Assert.False(this.component.HoldsConnectionPoint);
            this.component.Fire(sink => sink.TransferProgress(1, 2));
            Assert.Empty(this.calls);
        }

        [Fact]
        public void Remove_TakesOnlyTheFirstSinkWhoseDelegateForItsEventEqualsTheHandler()
        {
            _IwodVPNComEvents_Event events = this.component.Events;
            // Removing a handler that was never added is allowed and does not look up the
            // connection point.
            events.Connected -= this.OnConnected;
            Assert.False(this.component.HoldsConnectionPoint);

            events.Connected += this.OnConnected;
            events.Connected += this.OnConnected;
            events.TransferProgress += this.OnTransferProgress;
            // A new lambda never equals OnConnected, so this removal finds no sink and all three
            // stay.
            events.Connected -= (host, user, port) => { };
            Assert.Equal(3, this.component.SinkCount);

            events.TransferProgress -= this.OnTransferProgress;
            // Only one of the two OnConnected sinks goes, so the connection point stays held and
            // Connected below is recorded once.
            events.Connected -= this.OnConnected;
            Assert.True(this.component.HoldsConnectionPoint);
            this.component.Fire(sink => sink.Connected("server", "alice", 1194));
            this.component.Fire(sink => sink.TransferProgress(1, 2));
            Assert.Equal(new[] { "Connected server alice 1194" }, this.calls);

            // Removing the last sink lets the connection point go.
            events.Connected -= this.OnConnected;
            Assert.False(this.component.HoldsConnectionPoint);
        }

        [Fact]
        public void Fire_WithNoHandlerForTheEventLeavesByRefValuesAsPassed()
        {
            this.component.Events.Connected += this.OnConnected;

            string file = "report.txt";
            bool allowed = false;
            // The only sink has a handler for Connected alone, so DownloadFile runs no handler and
            // the ref values come back as passed.
            this.component.Fire(sink => sink.DownloadFile(ref file, ref allowed));

            Assert.Equal(1, this.component.SinkCount);
            Assert.Equal("report.txt", file);
            Assert.False(allowed);
            this.component.Events.Connected -= this.OnConnected;
        }

        /// <summary>
        /// FindConnectionPoint is virtual on the component, so this subclass can throw
        /// CONNECT_E_NOCONNECTION on the first lookup and defer to the base on later ones.
        /// </summary>
        private class NoConnectionPointOnce : StandInComponent
        {
            private bool failed;

            public override void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                if (!this.failed)
                {
                    this.failed = true;
                    throw new COMException("No connection point", CONNECT_E_NOCONNECTION);
                }
                base.FindConnectionPoint(ref riid, out ppCP);
            }
        }

        [Fact]
        public void Add_WhenTheContainerHasNoConnectionPointThrowsListsNothingAndTheNextAddTriesAgain()
        {
            NoConnectionPointOnce container = new NoConnectionPointOnce();

            // The error from FindConnectionPoint reaches the caller of the add with its HRESULT.
            COMException error = Assert.Throws<COMException>(() => container.Events.Connected += this.OnConnected);
            Assert.Equal(StandInComponent.CONNECT_E_NOCONNECTION, error.ErrorCode);
            // The failed add left no sink, so this removal finds nothing and the count stays zero.
            container.Events.Connected -= this.OnConnected;
            Assert.Equal(0, container.SinkCount);

            // The second lookup succeeds, so this add advises a sink and the event reaches
            // OnConnected once.
            container.Events.Connected += this.OnConnected;
            container.Fire(sink => sink.Connected("server", "alice", 1194));
            Assert.Single(this.calls);
            container.Events.Connected -= this.OnConnected;
            Assert.False(container.HoldsConnectionPoint);
        }
    }
}
