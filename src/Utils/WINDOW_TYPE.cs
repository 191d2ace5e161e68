/*
 * Enumerates four window kinds; by default MDI is 0 and ROA is 3.
 */
namespace FenriVex.Browser.Utils
{
    public enum WINDOW_TYPE { MDI, MODAL, CALLOUT, ROA };
}
