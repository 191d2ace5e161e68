using System.Dynamic;

namespace FenriVex.Browser.Validators
{
    /// <summary>
    /// validation logic interface
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// Validate method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool Validate(ExpandoObject obj);

        /// <summary>
        /// get error description. return a string indicate the error cause if any
        /// </summary>
        /// <returns></returns>
        string getErrorDescription();
    }
}
