using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO.Ports;
using Microsoft.Win32.SafeHandles;
using System.ServiceModel;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;

namespace Helpers
{
    [DebuggerStepThrough]
    public static class extention_methods
    {
        const Int32 EV_RXCHAR = 0x0001;
        const Int32 EV_RXFLAG = 0x0002;
        const Int32 STD_FLAGS = EV_RXFLAG | EV_RXCHAR | 0x0080 | pinChangedEvents;
        const Int32 errorEvents = 0x010F;
        const Int32 receivedEvents = EV_RXCHAR | EV_RXFLAG;
        const Int32 pinChangedEvents = (Int32)(SerialPinChange.CDChanged | SerialPinChange.CtsChanged | SerialPinChange.DsrChanged | SerialPinChange.Break | SerialPinChange.Ring);
        const SerialPinChange enable_all_PinChangedEvents =
            SerialPinChange.CDChanged | SerialPinChange.CtsChanged | SerialPinChange.DsrChanged
            | SerialPinChange.Break | SerialPinChange.Ring;

        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Bool)]
        static extern bool SetCommMask(
            [System.Runtime.InteropServices.InAttribute()] Microsoft.Win32.SafeHandles.SafeFileHandle hFile, /* HANDLE */
            System.Int32 dwEvtMask /* DWORD */
            );
        // Extension method which returns cached sequence on each call to
        // GetEnumerator
        public static IEnumerable<T> ToCachingList<T>(this IEnumerable<T> seq)
        {
            // One state per call: every enumeration of the returned sequence shares the same cache
            // and the same underlying enumerator.
            var state = new state<T>(seq);
            return enumerate_cached(state);
        }

        /// <summary>
        /// Each enumeration first replays the cache, then keeps pulling from the shared enumerator
        /// where any earlier enumeration stopped, replaying what other enumerations cached in
        /// between.
        /// </summary>
        static IEnumerable<T> enumerate_cached<T>(state<T> state)
        {
            // First, return cached values
            var i = 0;
            for (; i < state.cached_values.Count; i++)
                yield return state.cached_values[i];

            // Then, read from underlying enumerator
            if (state.Is_Open)
            {
                // Items are cached before being yielded, so an enumeration abandoned midway still
                // leaves them for later ones.
                while (state.enumerator.MoveNext())
                {
                    // Read next item
                    var v = state.enumerator.Current;
                    // Add it to cache
                    state.cached_values.Add(v);
                    i++;
                    // Return it
                    yield return v;
                    // Then the items another enumeration pulled meanwhile
                    for (; i < state.cached_values.Count; i++)
                        yield return state.cached_values[i];
                }

                // If we are here, then all values from underling enumerator
                // have been cached and there is no sense anymore to read from it.
                state.Is_Open = false;
            }
        }
        /// <summary>
        /// Camouflage SerialPort as ordinary Stream and retrieve Handle field
        /// from Stream via reflection. Pass that handle to WinAPI's SetCommMask
        /// function. Due to common language runtime itself PINVOKES SetCommMask
        /// internally, we can at least save some CPU time if ( pinChangedEvents)
        /// are not needed..
        /// </summary>
        /// <param name="com1">SerialPort to setup</param>
        public static void TurboMode(this SerialPort com1)
        {
            // Whitelisting all pin events means only the data-received notifications are removed.
            TurboMode(com1, SerialPortMode.Disable_DataReceived_Event, (SerialPinChange)pinChangedEvents);
        }
        /// <summary>
        /// Camouflage SerialPort as ordinary Stream and retrieve Handle field
        /// from Stream via reflection. Pass that handle to WinAPI's SetCommMask
        /// function. Due to common language runtime itself PINVOKES SetCommMask
        /// internally, we can at least save some CPU time if ( pinChangedEvents)
        /// are not needed..
        /// </summary>
        /// <param name="com1">SerialPort to setup</param>
        /// <param name="mode">SerialPort events to enable/disable</param>
        public static void TurboMode(this SerialPort com1, SerialPortMode mode)
        {
            TurboMode(com1, mode, (SerialPinChange)pinChangedEvents);
        }
        /// <summary>
        /// Camouflage SerialPort as ordinary Stream and retrieve Handle field
        /// from Stream via reflection. Pass that handle to WinAPI's SetCommMask
        /// function. Due to common language runtime itself PINVOKES SetCommMask
        /// internally, we can at least save some CPU time if ( pinChangedEvents)
        /// are not needed..
        /// </summary>
        /// <param name="com1">SerialPort to setup</param>
        /// <param name="mode">SerialPort events to enable/disable</param>
        /// <param name="whitelisted_events">If some events are whitelisted, then
        /// don't disable their notifications</param>
        public static void TurboMode(this SerialPort com1, SerialPortMode mode, SerialPinChange whitelisted_events)
        {
            // BaseStream throws if the port is not open, so call this only after Open().
            var stream = com1.BaseStream; // WinSerialStream
            var f = stream.GetType().GetField("_handle", BindingFlags.Instance | BindingFlags.NonPublic);
            // If the stream type has no "_handle" field, the port is left unchanged and no error
            // is raised.
            if (f == null) return;
            var handle = f.GetValue<SafeFileHandle>(stream);
            var flags = STD_FLAGS;
            // The flags are tested bitwise, so this holds whenever the mode includes
            // Disable_DataReceived_Event among other bits.
            if ((mode & SerialPortMode.Disable_DataReceived_Event) == SerialPortMode.Disable_DataReceived_Event)
                flags &= ~receivedEvents;
            // The inverted pin-change set keeps every bit outside the pin events and drops each
            // pin event not whitelisted. Example: whitelisting CDChanged keeps the CD bit, clears
            // Cts, Dsr, Break and Ring.
            var whitelist = ~enable_all_PinChangedEvents | whitelisted_events;
            flags &= (int)whitelist;
            SetCommMask(handle, flags);
        }

        class state<T>
        {
            readonly IEnumerable<T> seq;
            public IEnumerator<T> enumerator;
            public bool Is_Open;
            public readonly List<T> cached_values = new List<T>();

            public state(IEnumerable<T> seq)
            {
                this.seq = seq;
                // The source enumerator is obtained here, when ToCachingList is called, not at the
                // first enumeration.
                enumerator = seq.GetEnumerator();
                Is_Open = true;
            }
        }
    }
}
