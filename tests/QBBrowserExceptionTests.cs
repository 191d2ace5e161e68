/*
 * Checks that a QBBrowserException takes its HResult and message from its error code. Given a
 * context string, the message becomes the context, then " ##", then the code's description, as the
 * "no realm" case shows.
 */
using FenriVex.Browser.Exceptions;
using Xunit;

namespace FenriVex.Browser.Tests
{
    public class QBBrowserExceptionTests
    {
        [Fact]
        public void CodeGivesHResultAndDescription()
        {
            QBBrowserException plain = new QBBrowserException(QBBrowserException.QBBrowserErrors.PARAM_VALIDATION_FAILED);
            Assert.Equal(unchecked((int)0x80042AF8), plain.HResult);
            Assert.Equal("QBBrowser- Parameter is invalid", plain.Message);

            QBBrowserException withContext = new QBBrowserException(QBBrowserException.QBBrowserErrors.HYDRATION_FAILED, "no realm");
            Assert.Equal(unchecked((int)0x80042AFC), withContext.HResult);
            Assert.Equal("no realm ##QBBrowser- Hydration Failed", withContext.Message);
        }
    }
}
