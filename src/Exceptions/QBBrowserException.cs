using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
/*
* Description
* Exception handling mechanism for QBBrowser module to handle custom exception
* which are thrown when QBBrowser encounters any issue
* usage :
* 1. Throw QBBrowserException(QBBrowserErrors error) for Enum based exception
*       ex: QBBrowserException(QBBrowserException.QBBrowserErrors.PARAM_VALIDATION_FAILED);
 * 2. Throw QBBrowserException(QBBrowserErrors error, string context) for Enum based exception
*       ex: QBBrowserException(QBBrowserException.QBBrowserErrors.PARAM_VALIDATION_FAILED, context);
* 3. Throw QBBrowserException(string customstring) for Custom exceptions
*               ex: throw new QBBrowserException("Unable to Read host Config");
* 5. Add new Errono.Message in QBBrowserErrors enum with Description attribute if we need new exception.
*/
namespace FenriVex.Browser.Exceptions
{
    /// <summary>
    /// Message returns only err_msg, so the base Exception message is never used.
    /// </summary>
    public class QBBrowserException : Exception
    {
        /// <summary>
        /// Codes go into the low 16 bits of HResult, so they must stay below 65536. Each needs a
        /// Description attribute, or the enum name is used as the message instead.
        /// </summary>
        public enum QBBrowserErrors
        {
            [Description("QBBrowser- Parameter is invalid")]
            PARAM_VALIDATION_FAILED = 11000,
            [Description("QBBrowser- Unable to read Browser Config")]
            UNABLE_TO_READ_BROWSER_CONFIG = 11001,
            [Description("QBBrowser- kill switch is enabled")]
            QBBROWSER_PLATFORM_KILL_SWITCH_ENABLED = 11002,
            [Description("QBBrowser- Either Browser core or browser enginne config is not available")]
            UNABLE_TO_READ_BROWSER_CORE_OR_ENGINE_CONFIG = 11003,
            [Description("QBBrowser- Hydration Failed")]
            HYDRATION_FAILED = 11004,
            [Description("QBBrowser- Unable to save auth credential")]
            UNABLE_TO_SAVE_AUTH_CREDENTIALS = 11005,
            [Description("QBBrowser- Unable to launch sign in UI")]
            UNABLE_TO_LAUNCH_SIGN_IN = 11006,
            [Description("QBBrowser- Browser Param is Missing")]
            BROWSER_PARAM_IS_MISSING = 11007,
            [Description("QBBrowser- Browser Param deserialization failed")]
            BROWSER_PARAM_DESERIALIZED_FAILED = 11008,
        }
        private string err_msg;
        public QBBrowserException(string message)
        {
            err_msg = message;
        }

        /// <summary>
        /// For a value outside the enum, HResult keeps its default and Message is null.
        /// </summary>
        public QBBrowserException(QBBrowserErrors error)
        {
            if (Enum.IsDefined(typeof(QBBrowserErrors), error))
            {
                HResult = MakeHResultFromError(error);
                err_msg = getEnumDescription(error);
            }
        }
        public QBBrowserException(QBBrowserErrors error, string context)
        {
            if (Enum.IsDefined(typeof(QBBrowserErrors), error))
            {
                HResult = MakeHResultFromError(error);
                // Caller context comes first, then " ##", then the enum description.
                err_msg = context + " ##" + getEnumDescription(error);
            }
        }
        private int MakeHResultFromError(QBBrowserErrors error)
        {
            return MakeHResult(4, (uint)error);
        }
        private int MakeHResult(uint facility, uint errorNo)
        {
            // Sets the severity bit, puts the facility in bits 16 and up, and ORs in the code. For
            // example, facility 4 with code 11000 gives 0x80042AF8.
            return (int)(0x80000000L | (long)(facility << 16) | errorNo);
        }
        public override string Message
        {
            get
            {
                return err_msg;
            }
        }
        private string getEnumDescription(QBBrowserErrors value)
        {
            // Looks up the enum field by its name to read its Description attribute.
            DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString())
            .GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (attributes != null && attributes.Any())
            {
                return attributes.First().Description;
            }
            return value.ToString();
        }
    }
}
