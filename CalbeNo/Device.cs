using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CalbeNo
{
    /// <summary>
    /// Abstracts the robot hardware in the computer.
    /// </summary>
    internal class                            Device: IDisposable
    {
        /// <summary>
        /// Timer period for retrying a lost connection or checking a live one, as a fallback when
        /// plug or unplug messages are missed.
        /// </summary>
        private const Int32                   AutoconnectInterval = 5000;     // Milliseconds.

        /// <summary>
        /// Layout must match the native filter struct. The single Char stands in for the
        /// variable-length name, so its size counts toward dbcc_size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
        private struct                        DEV_BROADCAST_DEVICEINTERFACE
        {
            public UInt32                     dbcc_size;
            public UInt32                     dbcc_devicetype;
            public UInt32                     dbcc_reserved;
            public Guid                       dbcc_classguid;
            public Char                       dbcc_name;
        }

        private const UInt32                  DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
        private const UInt32                  DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
        private const UInt32                  WM_DEVICECHANGE = 0x0219;               // Defines what the system sends to hwnd procs on device changes.
        private const UInt32                  DBT_DEVICEARRIVAL = 0x8000;             // Used with WM_DEVICECHANGE.
        private const UInt32                  DBT_DEVICEREMOVECOMPLETE = 0x8004;      // Used with WM_DEVICECHANGE.

        /// <summary>
        /// Filter class for device notifications, so only interfaces of this class raise arrival
        /// and removal messages.
        /// </summary>
        private static Guid                   HIDClassGuid = new Guid(0x4d1e55b2, 0xf16f, 0x11cf, 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30);

        // A data type for managing the device notification handle.
        // See http://msdn.microsoft.com/en-us/library/windows/desktop/aa363475(v=vs.85).aspx
        private class                         DevNotifySafeHandle: SafeHandleZeroOrMinusOneIsInvalid
        {
            public                            DevNotifySafeHandle() : base(true)
            {
            }

            /// <summary>
            /// Runs when the handle is closed or finalised, so registration is undone even if
            /// StopAutoConnect is never called.
            /// </summary>
            protected override Boolean        ReleaseHandle()
            {
                return UnregisterDeviceNotification(handle);
            }
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa363431(v=vs.85).aspx
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern DevNotifySafeHandle RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE NotificationFilter, UInt32 Flags);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa363475(v=vs.85).aspx
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern Boolean         UnregisterDeviceNotification(IntPtr Handle);


        private DeviceConnection              connection;
        private Boolean                       connected;
        private System.Windows.Forms.Timer    autoConnectTimer;
        private DevNotifySafeHandle           devNotifyHandle;
        private IntPtr                        windowHandle;

        public                                Device()
        {
            connection = new DeviceConnection();
        }
                                              ~Device()
        {
            Dispose(false);
        }
        public void                           Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose stops, disconnects and disposes the connection, and only the
        /// first time: the finaliser leaves the UI timer alone and raises no events, and the
        /// connection's and notification's own handles release themselves.
        /// </summary>
        protected virtual void                Dispose(Boolean disposing)
        {
            if(!disposing || connection == null)
            {
                return;
            }

            StopAutoConnect();
            Disconnect();
            connection.Dispose();
            connection = null;
        }

        public Boolean                        Connected
        {
            get => connected;
            // Raises ConnectionStatusChanged only on a real change, so repeated polls that find
            // the same state stay silent.
            private set
            {
                if(connected != value)
                {
                    connected = value;
                    OnConnectionStatusChanged();
                }
            }
        }

        public event EventHandler             ConnectionStatusChanged;

        private void                          OnConnectionStatusChanged()
        {
            if(ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Attempts to connect to a device already plugged-in to the computer.
        /// </summary>
        public void                           TryConnect()
        {
            // Skips a new attempt while already connected, but always resyncs the public flag from
            // the connection afterwards.
            if(!connection.Connected)
            {
                connection.TryConnect();
            }

            Connected = connection.Connected;
        }

        /// <summary>
        /// Forcibly disconnects from the device.
        /// </summary>
        public void                           Disconnect()
        {
            if(connection.Connected)
            {
                connection.Disconnect();
            }

            Connected = connection.Connected;
        }

        /// <summary>
        /// Checks the connection is still valid. If not, will attempt to disconnect.
        /// </summary>
        public void                           TestConnection()
        {
            if(connection.Connected)
            {
                connection.TestConnection();
            }

            Connected = connection.Connected;
        }

        /// <summary>
        /// Starts the automatic connecting/disconnecting based on events from the operating system.
        /// </summary>
        public void                           StartAutoConnect(IntPtr windowHandle)
        {
            // A second call while started is ignored, so the timer and registration are never
            // created twice.
            if(autoConnectTimer != null)
            {
                return;
            }

            RegisterForDeviceNotifications(windowHandle);

            // The WinForms timer ticks on the UI thread, so ticks and window messages never run
            // connection code at the same time.
            autoConnectTimer = new System.Windows.Forms.Timer();
            autoConnectTimer.Interval = AutoconnectInterval;
            autoConnectTimer.Tick += AutoconnectTimer_Tick;
            autoConnectTimer.Enabled = true;

            // Connects right away to a device that was already plugged in, without waiting for an
            // arrival message or the first tick.
            TryConnect();
        }

        /// <summary>
        /// Stops the automatic connecting/disconnecting based on events from the operating system.
        /// </summary>
        public void                           StopAutoConnect()
        {
            // Safe to call repeatedly or before StartAutoConnect because each resource is checked
            // for null and then cleared.
            if(autoConnectTimer != null)
            {
                autoConnectTimer.Dispose();
                autoConnectTimer = null;
            }

            if(devNotifyHandle != null)
            {
                devNotifyHandle.Close();
                devNotifyHandle = null;
            }

            // Clearing the stored handle makes HandleWindowsMessage ignore later messages once
            // auto-connect has stopped.
            windowHandle = IntPtr.Zero;
        }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/windows/desktop/aa363431(v=vs.85).aspx
        /// </summary>
        private void                          RegisterForDeviceNotifications(IntPtr windowHandle)
        {
            // With a zero handle nothing is registered and only the timer drives reconnecting, but
            // the handle is still stored below.
            if(windowHandle != IntPtr.Zero)
            {
                DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();

                // Set the parameters for the device.
                devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
                // The size must be set from the marshalled layout or the call rejects the filter.
                devBroadcastDeviceInterface.dbcc_size = (UInt32)Marshal.SizeOf(devBroadcastDeviceInterface);
                devBroadcastDeviceInterface.dbcc_classguid = HIDClassGuid;

                // Request notification of USB events for the device.
                devNotifyHandle = RegisterDeviceNotification(windowHandle, ref devBroadcastDeviceInterface, DEVICE_NOTIFY_WINDOW_HANDLE);
            }

            // Stored even when zero, so messages are matched only against the window that was
            // registered.
            this.windowHandle = windowHandle;
        }

        /// <summary>
        /// Test the connection ever few seconds, or attempts to reconnect if the device has been unplugged.
        /// </summary>
        public void                           AutoconnectTimer_Tick(Object sender, EventArgs e)
        {
            // Reconnects when disconnected and otherwise checks the live link, so an unplug whose
            // message was missed is caught within one interval.
            if(!connection.Connected)
            {
                TryConnect();
            }
            else
            {
                TestConnection();
            }
        }

        /// <summary>
        /// Receives notification events through the windowing system.
        ///
        /// Parameters:
        /// -m contains the event information.
        /// </summary>
        public void                           HandleWindowsMessage(ref Message m)
        {
            // The system sends WM_DEVICECHANGE messages on device change.
            if((m.HWnd == windowHandle) && (m.Msg == WM_DEVICECHANGE))
            {
                // WParam indicates what type of device event has occurred.
                Int32 wParam = (Int32)m.WParam;

                // Arrival tries to connect and removal re-tests the link, because the message may
                // concern a different device of the same class.
                switch(wParam)
                {
                case (Int32)DBT_DEVICEARRIVAL:
                    TryConnect();
                    break;
                case (Int32)DBT_DEVICEREMOVECOMPLETE:
                    TestConnection();
                    break;
                }
            }
        }

        /// <summary>
        /// Any failure seen while sending is reflected in Connected straight after the update.
        /// </summary>
        public void                           UpdateRobot(Robot robot)
        {
            connection.UpdateRobot(robot);
            Connected = connection.Connected;
        }
    }
}
