/*
 * Stand-in for the IE interop types (mshtml), which no registry serves. A WPF WebBrowser's Document
 * never casts to this class, so the paste handling that uses it does nothing with this stand-in.
 */
namespace mshtml
{
    public interface IHTMLElement
    {
        string tagName { get; }
    }

    public interface IHTMLInputElement
    {
        string value { get; set; }
    }

    public class HTMLDocumentClass
    {
        public IHTMLElement activeElement { get; set; }
    }
}
