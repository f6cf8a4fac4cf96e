/*
 * Subscribes three handlers through the component's Events and fires the matching events, so each
 * handler prints what it got and writes back its ref values. It then prints the values the
 * component sees afterwards. Finally it removes the handlers, adds one again and releases the
 * component, calling Report after each step to show how many sinks are advised and whether the
 * connection point is held.
 */
using System;
using ObvoLix.Stubs;

namespace ObvoLix.Example
{
    // Subscribes to a few events of the stand-in component, fires them, and unsubscribes.
    internal static class Program
    {
        private static void Main()
        {
            StandInComponent component = new StandInComponent();
            _IwodVPNComEvents_ConnectedEventHandler connected = (host, user, port) => Console.WriteLine("Connected handler got {0}, {1}, {2}", host, user, port);
            _IwodVPNComEvents_ChannelStartEventHandler channelStart = (VPNChannel channel, ref bool allow) =>
            {
                Console.WriteLine("ChannelStart handler got allow = {0}, sets it to true", allow);
                allow = true;
            };
            // The component sees these writes: "report.txt" comes back as "downloads/report.txt"
            // with allow true.
            _IwodVPNComEvents_DownloadFileEventHandler downloadFile = (ref string path, ref bool allow) =>
            {
                Console.WriteLine("DownloadFile handler got {0}, allow = {1}", path, allow);
                path = "downloads/" + path;
                allow = true;
            };

            component.Events.Connected += connected;
            component.Events.ChannelStart += channelStart;
            component.Events.DownloadFile += downloadFile;
            Report("Three handlers added", component);

            component.Fire(sink => sink.Connected("vpn-server", "alice", 1194));
            bool channelAllowed = false;
            // The lambda captures channelAllowed, so the handler's write through ref lands in this
            // local and the next line prints True.
            component.Fire(sink => sink.ChannelStart(new VPNChannel(), ref channelAllowed));
            Console.WriteLine("Component got back allow = {0}", channelAllowed);
            string file = "report.txt";
            bool fileAllowed = false;
            component.Fire(sink => sink.DownloadFile(ref file, ref fileAllowed));
            Console.WriteLine("Component got back {0}, allow = {1}", file, fileAllowed);

            component.Events.Connected -= connected;
            component.Events.ChannelStart -= channelStart;
            component.Events.DownloadFile -= downloadFile;
            Report("Handlers removed", component);

            // Removing every handler let the connection point go; this add holds it again, with
            // one sink advised.
            component.Events.Connected += connected;
            Report("A handler added again", component);

            component.Release();
            Report("Component released", component);
        }

        private static void Report(string step, StandInComponent component)
        {
            Console.WriteLine("{0}: {1} sink(s) advised, connection point {2}", step, component.SinkCount, component.HoldsConnectionPoint ? "held" : "released");
        }
    }
}
