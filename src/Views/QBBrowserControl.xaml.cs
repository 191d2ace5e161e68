/*
 * Hosts a browser control inside a WPF UserControl and can run a sign-in flow before it is shown.
 * The constructor stores a parameter ExpandoObject, and authenticateAndNavaigate reads Auth and
 * WindowType from it. It either adds the browser control straight away or builds an auth provider
 * and handler, whose completion callback hydrates the Url and then adds the browser, a
 * no-realm-access control or an error control to userControlGrid. After the control loads, a
 * window-message hook fills pasted text into the embedded sign-in page and answers HapId requests,
 * and DoClose posts a message to the grandparent window and disposes the browser instance recorded
 * at creation.
 */
namespace FenriVex.Browser.Views
{
    using BrowserCore;
    using BrowserCore.Interfaces;
    using mshtml;
    using FenriVex.Browser.AuthUtils;
    using FenriVex.Browser.Utils;
    using ROAHelper.Model;
    using System;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;

    public partial class QBBrowserControl : UserControl, IBrowserHostingWindow
    {
        /// <summary>
        /// Parameter bag shared by all steps. HapId and BrowserInstanceId are matched
        /// case-insensitively, and callbackWhenDone overwrites Url with the hydrated address before
        /// the browser control is built.
        /// </summary>
        private ExpandoObject _browserParam { get; }
        public const int WM_IME_NOTIFY = 0x282;
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_PASTE = 0x0302;
        public const int WM_COPY = 0x0301;
        public const int WM_CUT = 0x0300;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int MI_EDIT = 0x0081;
        public const int MI_DELETE = 0x0087;
        public const int MI_CLOSE = 0x0083;
        public const int MI_NEW = 0x0085;
        public const int WM_C11B = 0xC11B;
        public const int WM_QBW_GETHAPID = 0x04B9;
        /// <summary>
        /// Created on the dispatcher in authenticateAndNavaigate and never set on the no-auth path,
        /// so the paste handler must allow for null.
        /// </summary>
        private IAuthHandler _authUtil;
        /// <summary>
        /// Set for sign-in states in authenticateAndNavaigate and cleared in callbackWhenDone;
        /// while true, paste messages are redirected into the embedded page.
        /// </summary>
        private bool _bRoaControlVisible = false;
        private WINDOW_TYPE _wndType;
        private IBrowserLogger _browserLogger { get; }
        /// <summary>
        /// Replaced by this control itself for ROA windows in GetBrowserCoreControl.
        /// </summary>
        private IBrowserHostingWindow _hostingWindow { get; set; }
        /// <summary>
        /// Recorded from the BrowserInstanceId parameter when the browser control is created;
        /// DoClose disposes only when it is set.
        /// </summary>
        private string _browserInstanceId = null;

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        public QBBrowserControl(ExpandoObject browserParam, IBrowserLogger browserLogger,IBrowserHostingWindow hostingWndw)
        {
            _browserParam = browserParam;
            _hostingWindow = hostingWndw;
            _browserLogger = browserLogger;
            this.InitializeComponent();
        }

        /// <summary>
        /// The hook is attached only when the control sits in an HwndSource; otherwise WndProc
        /// never runs.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // Runs the paste only while the ROA sign-in control is showing, synchronously on
                // the grid's dispatcher because the COM document belongs to the UI thread.
                case WM_PASTE:
                if(_bRoaControlVisible && _wndType == WINDOW_TYPE.ROA)
                    {
                        this.userControlGrid.Dispatcher.Invoke(() => {
                            IAuthHandler embAuthUtil = _authUtil;
                            if (embAuthUtil != null)
                            {
                                WebBrowser embededbrowser = embAuthUtil.GetEmbededBrowser();
                                if (embededbrowser == null)
                                {
                                    return;
                                }
                                HTMLDocumentClass htmlDoc = embededbrowser.Document as HTMLDocumentClass;

                                if (htmlDoc != null)
                                {
                                    IHTMLElement obj = htmlDoc.activeElement;
                                    // Only an active INPUT element receives text, and its whole
                                    // value is replaced by the clipboard text rather than inserted
                                    // at the caret.
                                    if (obj != null && obj.tagName == "INPUT")
                                    {
                                        if (System.Windows.Clipboard.ContainsText(TextDataFormat.Text))
                                        {
                                            string strText = Clipboard.GetText(System.Windows.TextDataFormat.Text);
                                            ((IHTMLInputElement)obj).value = strText;
                                        }
                                    }
                                }

                            }

                        });
                    }
                    break;
                case WM_QBW_GETHAPID:
                  
                    // Fallback used when the HapId parameter is missing, null or whitespace.
                    string defaultHapId = "article000007";
                    var val = this._browserParam.FirstOrDefault(x => string.Equals(x.Key, "HapId", StringComparison.OrdinalIgnoreCase)).Value;
                    if (val != null)
                    {
                        var paramHapId = val.ToString();
                        if (!string.IsNullOrEmpty(paramHapId) && !String.IsNullOrWhiteSpace(paramHapId))
                        {
                            defaultHapId = paramHapId;
                        }
                    }
                    // Writes UTF-16 chars with no terminator to the caller's buffer at lParam, so
                    // that buffer must hold Length chars; the fallback id is 13 chars, which is 26
                    // bytes.
                    System.Runtime.InteropServices.Marshal.Copy(defaultHapId.ToCharArray(), 0, lParam, defaultHapId.Length);
                    break;

                default:

                    break;
            }
            // handled is never set, so every message, paste included, still goes on to normal
            // processing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Creates an instance of BrowserCoreControl and adds it to the UserControl as child 
        /// </summary>
        public void authenticateAndNavaigate()
        {
             dynamic rawParam = this._browserParam;
            AuthType auth = AuthType.NONE;
            string authType =  ExpandoHelper.getValueFromExpandoObj(rawParam, "Auth");
            if (!string.IsNullOrEmpty(authType) && authType != null)
            {
                // If parsing fails, TryParse sets auth to the enum's default value, which is not
                // necessarily NONE.
                Enum.TryParse<AuthType>(authType.ToUpper(), out auth);           
            }

            string windType = ExpandoHelper.getValueFromExpandoObj(rawParam, "WindowType");
            if (!string.IsNullOrEmpty(windType) && windType != null)
            {                
                // The same holds here: an unparseable WindowType overwrites _wndType with the
                // enum's default value.
                Enum.TryParse<WINDOW_TYPE>(windType.ToUpper(), out _wndType);
            }

            // Without authentication no auth handler exists, so Url is used unhydrated and the
            // paste hook stays inert.
            if (auth == AuthType.NONE)
            {
                // No authentication required, just render the browser control
                UserControl userCtrl = GetBrowserCoreControl(rawParam);
                if (userCtrl != null)
                {
                    userControlGrid.Children.Add(userCtrl);
                }
                return;
            }
            // SaveOAuth is handed over as the login-success delegate that persists the
            // credentials.
            AuthProvider authProvider = AuthProviderCreator.GetAuthProvider(auth, new DelegateLoginSuccessful(SaveOAuth));
           
            switch (authProvider.AuthType)
            {
                case AuthType.QBDT_OII:
                    {
                        // A missing OAuth token means the user must sign in, so the sign-in
                        // control counts as visible.
                        if (authProvider.AuthProviderDetails.OAuthToken == null)
                        {
                            _bRoaControlVisible = true;
                        }
                        break;
                    }
                case AuthType.PAYMENTS_OII:
                    {
                        if (authProvider.PaymentsLoginState == QBPayments.PaymentsIdentity.PaymentsLoginState.NO_ACCESS)
                        {
                            _bRoaControlVisible = true;
                        }
                        break;
                    }                               
                default:
                    _bRoaControlVisible = false;
                    break;            
            };

            // Deferred with BeginInvoke so this method returns before authentication starts; the
            // handler later calls callbackWhenDone.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                _authUtil = AuthFactory.GetAuthUtil(authProvider);
                _authUtil.SetHostingGrid(this.userControlGrid);
                _authUtil.Authenticate(callbackWhenDone);                
            }));
        }

        private void callbackWhenDone(IAuthHandler authHandler)
        {
            _bRoaControlVisible = false;

            // A payments login without realm access shows a dedicated control instead of any
            // browser.
            if (authHandler.GetAuthProvider().AuthType == AuthType.PAYMENTS_OII
                 && authHandler.GetAuthProvider().PaymentsLoginState == QBPayments.PaymentsIdentity.PaymentsLoginState.NO_REALM_ACCESS)
            {
                QBNoRealmAccessCtrl noRealmAccessCtrl = new QBNoRealmAccessCtrl();
                userControlGrid.Children.Add(noRealmAccessCtrl);
                return;
            }

            dynamic rawParam = this._browserParam;
            // The handler turns the raw Url into a usable address; an empty result ends the flow
            // with the error control.
            string url = authHandler.GetHydratedURL(rawParam.Url);
            if (string.IsNullOrEmpty(url))
            {
                userControlGrid.Children.Add(getSomeThingWentWrongUserControl());
                return;
            }
            // Written back so GetBrowserCoreControl, which reads the bag, receives the hydrated
            // URL.
            rawParam.Url = url;
            UserControl userCtrl = null;
            try
            {
                userCtrl = GetBrowserCoreControl(rawParam);
                if (userCtrl != null)
                {
                    userControlGrid.Children.Add(userCtrl);
                }
            } catch (Exception e)
            {
                // ROA windows propagate the failure to the caller; other windows show the error
                // control instead.
                if (_wndType == WINDOW_TYPE.ROA)
                {
                    throw e;
                } else
                {
                    userControlGrid.Children.Add(getSomeThingWentWrongUserControl());
                    return;
                }
            }
                      
        }

        private UserControl getSomeThingWentWrongUserControl()
        {
            return new SomethingWentWrong();
        }

        private UserControl GetBrowserCoreControl(ExpandoObject obj)
        {
            if (_wndType == WINDOW_TYPE.ROA)
            {
                ((dynamic)obj).HandlerOptions = QBPlatformJSON.qbBrowserHandlerOptions;
                this._hostingWindow = this;                
            }

            var val = obj.FirstOrDefault(x => string.Equals(x.Key, "BrowserInstanceId", StringComparison.OrdinalIgnoreCase)).Value;
            if (val != null)
            {
                _browserInstanceId = val.ToString();
            }
            // The platform builds the control from the whole parameter bag and reports to the
            // chosen hosting window.
            return BrowserPlatform.Instance.createBrowserControlEx(obj, this._hostingWindow);
        }
        private int SaveOAuth(object sender, object creds)
        {
            bool isSuccess = false;
            try
            {
                // A creds object that is not OAuthCredentials throws InvalidCastException inside
                // the try, so it counts as failure.
                isSuccess = SetUp.IPPAPIs.IPPOperationMgr.IPPinstance.SaveOAuth(sender, (OAuthCredentials)creds);
            }
            catch (Exception se)
            {
            }
            // Returns 1 on a successful save and 0 on failure or any exception.
            if (isSuccess == false)
                return 0;
            return 1;
        }

        public void DoClose()
        {
            // Queued on the dispatcher because it reads the visual tree; with no HwndSource,
            // neither the post nor the dispose happens.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
                if (source != null)
                {
                    // Posts message 0x0010 asynchronously to the parent of the source window's
                    // parent.
                    PostMessage(GetParent(GetParent(source.Handle)), 0x0010, 0, 0);
                    if(_browserInstanceId != null)
                    {
                        BrowserPlatform.Instance.DisposeUserControl(_browserInstanceId);
                    }
                }
            }));
        }
    }
}
