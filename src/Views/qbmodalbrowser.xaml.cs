/*
 * Hosts a QBBrowserControl in a WPF window that is sized, titled and styled from the launch
 * options, and it coordinates closing between the host and the page script. The constructor
 * arranges the window style change, reads the instance id and window properties, then adds the
 * browser control to mainGrid and subscribes to Closing and PreviewKeyUp. A close started by the
 * host asks the page through canCloseHostWindow and may show a confirmation prompt. A close
 * started through DoClose posts WM_CLOSE and skips that check. CALLOUT windows get a message hook
 * that blocks moving, and setCallOut positions them from a rect string.
 */
using BrowserCore;
using BrowserCore.Interfaces;
using ManagedCommon.MMS;
using Newtonsoft.Json;
using FenriVex.Browser.Utils;
using FenriVex.Browser.Validators;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace FenriVex.Browser.Views
{
    /// <summary>
    /// Interacton logic for QBModalBrowser.xaml.
    /// </summary>
    public partial class QBModalBrowser : System.Windows.Window, IExcludeWindowFromMMS, IBrowserHostingWindow
    {
        /// <summary>
        /// Created once in the constructor with this window as its host; authenticateAndNavigate
        /// forwards to it.
        /// </summary>
        private QBBrowserControl _qbBrowserConrol;
        private ExpandoObject _browserOptions;
        /// <summary>
        /// Stays null when the options contain no BrowserInstanceId. Closing then skips every
        /// BrowserPlatform call, so the window closes without DisposeUserControl.
        /// </summary>
        private string _browserInstanceId;
        private IBrowserLogger _browserLogger;
        /// <summary>
        /// The host flag is set when Closing starts a host-initiated close, so DoClose does nothing
        /// during that close. The JS flag marks a close posted by DoClose, so Closing skips the
        /// page query.
        /// </summary>
        private bool _isWindowCloseCallByHost = false;
        private bool _isWindowCloseCallByJS = false;
        public QBModalBrowser(ExpandoObject options, IBrowserLogger browserLogger)
        {
            // The style change waits for SourceInitialized, when the native window handle exists;
            // before that event the interop handle would be zero.
            this.HookWindowEventsForWindowStyle();

            this.InitializeComponent();
            this.SetBrowserInstanceId(options);
            this.SetWindowProperties(options);
            _browserOptions = options;
            _browserLogger = browserLogger;
            // The control receives the same options and logger, plus this window as its hosting
            // window.
            _qbBrowserConrol = new QBBrowserControl(options, browserLogger, this);
            this.Closing += QBModalBrowser_Closing;
            this.mainGrid.Children.Add(_qbBrowserConrol);
            this.PreviewKeyUp += OnPreviewKeyUp;
        }

        private void HookWindowEventsForWindowStyle()
        {
            // For now, users cannot maximize browser window.
            SourceInitialized += (x, y) =>
            {
                // Clearing the style bits removes the minimize and maximize buttons from the title
                // bar.
                WindowExtensions.HideMinimizeAndMaximizeButtons(this);
            };
        }
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Only F1 is handled. It opens help for the HAPID option, or for a fixed default
            // article when that option is empty, as a modal browser through a host command.
            switch (e.Key)
            {
                case Key.F1:
                    {
                        String hapId = ExpandoHelper.getValueFromExpandoObj(_browserOptions, QBBrowserParam.HAPID);
                        if (string.IsNullOrEmpty(hapId))
                        {
                            hapId = "article000007"; // Default help article for NONMMS window
                        }

                        string helpUrl = string.Empty;
                        ManagedCommon.Utils.QBURLBundleProxy.GetHelpUrl(hapId, ref helpUrl, "");

                        ManagedCommon.Utils.ProxyToQb p = new ManagedCommon.Utils.ProxyToQb();
                        // The help URL is escaped, so an '&' inside it stays part of the url value.
                        p.ExecQBCommand("qbw:browser?url=" + Uri.EscapeDataString(helpUrl) + "&modal=yes");
                        break;
                    }
                default:
                    break;
            }
        }

        private void SetBrowserInstanceId(ExpandoObject options)
        {
            if (options != null)
            {
                // Matched without regard to case. Unlike ExpandoHelper, any non-null value is
                // accepted through ToString, so a number 42 becomes "42".
                var entryWithBrowserId = options.FirstOrDefault((x) =>
                {
                    return String.Equals(x.Key, "BrowserInstanceId", StringComparison.OrdinalIgnoreCase);
                });

                if (entryWithBrowserId.Value != null)
                {
                    _browserInstanceId = entryWithBrowserId.Value.ToString();
                }
            }

        }
        /// <summary>
        /// Expects JSON with CanClose and Message fields; for example,
        /// {"CanClose":false,"Message":"Save first?"} gives (false, "Save first?"). Any parse or
        /// binding failure, including a missing CanClose, is logged when a logger and instance id
        /// exist and yields (true, ""), which lets the window close.
        /// </summary>
        private Tuple<bool, String> ParseCanCloseJson(string canCloseJson)
        {
            try
            {
                dynamic parsedCanCloseJson = Newtonsoft.Json.JsonConvert.DeserializeObject(canCloseJson);
                string msg = parsedCanCloseJson.Message;
                return new Tuple<bool, string>(parsedCanCloseJson.CanClose, msg);
            }
            catch (Exception e)
            {
                if (_browserLogger != null && _browserInstanceId != null)
                {
                    _browserLogger.Warning("Response json is not proper from plugin");
                }
                return new Tuple<bool, string>(true, "");
            }
        }

        /// <summary>
        /// Runs for every close request. A host-initiated close asks the page and may cancel, while
        /// a close posted by DoClose disposes the browser control and proceeds.
        /// </summary>
        private void QBModalBrowser_Closing(object sender, CancelEventArgs e)
        {
            if (_isWindowCloseCallByJS == false)
            {
                string value = null;
                // Raise window close event in host, if there's no closeFunction in JS.
                bool shouldClose = true;
                // Set before the script runs, so a DoClose call arriving during this close is
                // ignored.
                _isWindowCloseCallByHost = true;
                // If the page defines no canCloseHostWindow, nothing is returned. A null or
                // whitespace result keeps shouldClose true, and no prompt is shown.
                string script = @"(function() { if (typeof window.canCloseHostWindow !== 'undefined') { return window.canCloseHostWindow(); } })(); ";

                BrowserPlatform bInstance = BrowserPlatform.Instance;
                if (bInstance != null && _browserInstanceId != null)
                {

                    if (!string.IsNullOrWhiteSpace(script))
                    {
                        value = bInstance.EvaluateJavaScript(_browserInstanceId, script);

                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            Tuple<bool, string> canCloseMsgTuple = ParseCanCloseJson(value);
                            shouldClose = canCloseMsgTuple.Item1;
                            //If the page reports that it cannot close, ask the user with its message
                            //or with the default unsaved changes message.

                            if (!shouldClose)
                            {
                                shouldClose = DisplayMessageGetCanCloseVal(canCloseMsgTuple.Item2);
                            }

                        }
                    }

                    if (shouldClose)
                    {
                        // The platform disposes the control for this instance id before the window
                        // is allowed to close.
                        bInstance.DisposeUserControl(_browserInstanceId);
                        e.Cancel = false; // Closing event propogates to close the host window
                    }
                    else
                    {
                        // Both flags are reset so that a later close, whether from the host or
                        // from script, is handled afresh.
                        _isWindowCloseCallByHost = false;
                        _isWindowCloseCallByJS = false;
                        e.Cancel = true; // Abort closing the host window
                    }
                }
            }
            else
            {

                BrowserPlatform bInstance = BrowserPlatform.Instance;
                if (bInstance != null && _browserInstanceId != null)
                {
                    // A close posted by DoClose skips both canCloseHostWindow and the prompt and
                    // disposes the control directly.
                    bInstance.DisposeUserControl(_browserInstanceId);
                    e.Cancel = false;
                }
            }
        }

        private bool DisplayMessageGetCanCloseVal(String canCloseMessage)
        {
            const string defaultMsg = "You've unsaved changes. Do you want to close without saving them?";
            //If there is no message from the can close then display default message to user.
            if (string.IsNullOrWhiteSpace(canCloseMessage))
            {
                canCloseMessage = defaultMsg;
            }
            // Only a Yes answer returns true and lets the window close.
            MessageBoxResult shouldClose = MessageBox.Show(canCloseMessage, "Unsaved changes", MessageBoxButton.YesNo);

            if (shouldClose == MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }

        public void authenticateAndNavigate()
        {
            if (_qbBrowserConrol != null)
                _qbBrowserConrol.authenticateAndNavaigate();
        }

        /// <summary>
        /// Reads WindowType, resizability, height, width and title from the options. For example,
        /// HEIGHT "400" and WIDTH "600" give a 600 by 400 window that the user can enlarge but not
        /// shrink.
        /// </summary>
        private void SetWindowProperties(ExpandoObject options)
        {
            string windowType = ExpandoHelper.getValueFromExpandoObj(options, "WindowType");

            string isWindowResizable = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.ISWINDOWRESIZABLE);

            if (string.Equals(windowType, "CALLOUT", StringComparison.OrdinalIgnoreCase))
            {
                // Only CALLOUT windows install the move-blocking hook on Loaded and have a fixed
                // size.
                this.Loaded += Window_Loaded;
                this.ResizeMode = ResizeMode.NoResize;
            }
            // Only the text False, in any letter case, disables resizing; any other value leaves
            // the current ResizeMode.
            if (!string.IsNullOrWhiteSpace(isWindowResizable))
            {
                if (string.Equals(isWindowResizable, "False", StringComparison.OrdinalIgnoreCase))
                {
                    this.ResizeMode = ResizeMode.NoResize;
                }
            }

            String height = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.HEIGHT);
            String width = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.WIDTH);
            if (!string.IsNullOrWhiteSpace(height))
            {
                // Int32.Parse throws FormatException for a non-numeric value, and the exception
                // propagates out of the constructor.
                this.Height = Int32.Parse(height);
            }
            if (!string.IsNullOrWhiteSpace(width))
            {
                this.Width = Int32.Parse(width);
            }

            // The starting size is also the minimum, so the user can enlarge the window but never
            // shrink it below its opening size. An unset size is NaN, which MinHeight refuses.
            if (!double.IsNaN(this.Height)) this.MinHeight = this.Height;
            if (!double.IsNaN(this.Width)) this.MinWidth = this.Width;
            // A missing title becomes an empty string through ExpandoHelper.
            this.Title = ExpandoHelper.getValueFromExpandoObj(options, QBBrowserParam.WINDOWTITLE);
            this.ShowInTaskbar = false;

        }

        /// <summary>
        /// Expects text that Rect.Parse accepts, such as "100,200,300,50". Only X and Y are used,
        /// as the window's top-left corner, and null or empty input leaves the position unchanged.
        /// </summary>
        public void setCallOut(String refRect)
        {
            if (String.IsNullOrEmpty(refRect))
            {
                return;
            }

            Rect rect = Rect.Parse(refRect);

            Point point = new Point(rect.X, rect.Y);
            Point newPoint;

            //Calculate the window position to display a callout browser window anchoring to the given rect.
            if (ConvertDeviceDependentPixelsToDeviceInDependentPixel(point, out newPoint))
            {
                this.Left = newPoint.X;
                this.Top = newPoint.Y;
            }
            else
            {
                // If the window has no presentation source yet, the raw pixel values are used
                // without conversion.
                this.Left = rect.X;
                this.Top = rect.Y;
            }
        }

        /// <summary>
        /// Convert the device dependent pixels to device in dependent pixel based on the DPI of the primary display.
        /// </summary>
        /// <param name="leftTopPoint">The point of Device dependent pixels</param>
        /// <param name="outDeviceIndependentPoint">The result of device in dependent pixel</param>
        /// <returns>Returns true if conversion is successful, false otherwise</returns>
        private bool ConvertDeviceDependentPixelsToDeviceInDependentPixel(Point leftTopPoint, out Point outDeviceIndependentPoint)
        {
            Matrix matrix;
            PresentationSource source = PresentationSource.FromVisual(this);
            if (source == null)
            {
                outDeviceIndependentPoint = new Point();
                return false;
            }

            // TransformFromDevice maps device pixels to WPF units; at 150% scaling, the point
            // (300,150) becomes (200,100).
            matrix = source.CompositionTarget.TransformFromDevice;
            outDeviceIndependentPoint = matrix.Transform(leftTopPoint);
            return true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded runs after the native handle exists, so the source can be cast to HwndSource
            // and the hook attached.
            var windowPresentationSource = (HwndSource)PresentationSource.FromVisual(this);
            windowPresentationSource.AddHook(new HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Marks the system move command as handled, so the window cannot be dragged. SC_MASK
        /// clears the low four bits of wParam before comparing; for example, 0xF012 masks to
        /// 0xF010.
        /// </summary>
        public static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            const int WM_SYS_COMMAND = 0x0112;
            const int SC_MASK = 0xfff0;
            const int SC_MOVE = 0xF010;
            // Simply set the handled flag to true if you don't want the host window to move in this case
            if (msg == WM_SYS_COMMAND)
            {
                // Swallow the move command so the callout window stays anchored.
                if ((wParam.ToInt32() & SC_MASK) == SC_MOVE)
                {
                    handled = true;
                }
            }
            return hwnd;
        }
        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        /// <summary>
        /// Closes the window without the page query. It does nothing while a host-initiated close
        /// is in progress. Otherwise it marks the close as script-initiated and posts WM_CLOSE
        /// through the dispatcher, so Closing runs later on the UI thread.
        /// </summary>
        public void DoClose()
        {
            if (_isWindowCloseCallByHost != true)//Since its not initiated by host , we are going to set to true.
            {
                this._isWindowCloseCallByJS = true;
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // If the window has no presentation source, no message is posted.
                    HwndSource source = (HwndSource)PresentationSource.FromVisual(this);
                    if (source != null)
                        PostMessage(source.Handle, /*WM_CLOSE*/0x0010, 0, 0);

                }));
            }
        }
    }

    internal static class WindowExtensions
    {
        //styles
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        /// <summary>
        /// Reads GWL_STYLE and writes it back with the maximize and minimize bits cleared; the
        /// window handle must already exist for this to take effect.
        /// </summary>
        internal static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            var currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            SetWindowLong(hwnd, GWL_STYLE, (currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
    }
}
