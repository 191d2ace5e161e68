/*
 * Builds the rule list that ExpandoValidator.Validate runs against browser launch options.
 * WindowType and AuthType must match one of the listed values, ignoring case, and URL must be
 * non-empty. Only when the constructor receives MODAL are HEIGHT and WIDTH also checked.
 */
using System.Collections.Generic;
using System.Dynamic;
using FenriVex.Browser.Utils;

namespace FenriVex.Browser.Validators
{
    class BrowserParamValidator : ExpandoValidator
    {
         WINDOW_TYPE _windowType;
         public BrowserParamValidator(WINDOW_TYPE windowType)
        {
            _windowType = windowType;
        }
        public override List<IValidationRule> GetValidationRules()
        {
            List<IValidationRule> validationList = new List<IValidationRule>();
            // An absent WindowType fails, because the empty string is not in this list.
            List<string> windowType = new List<string>() { "MDI", "MODAL", "CALLOUT" };
            validationList.Add(new MandatoryParamValidationRule(QBBrowserParam.WINDOWTYPE, windowType));
            validationList.Add(new MandatoryParamValidationRule(QBBrowserParam.URL, false));
            List<string> authType = new List<string>() { "OII", "QBDT_OII", "PAYMENTS_OII", "NONE" };
            validationList.Add(new MandatoryParamValidationRule(QBBrowserParam.AUTHTYPE, authType));
            System.Func<int, int, bool> isGreaterThan = delegate (int n1, int n2) { return n1 > n2; };
            if (_windowType == WINDOW_TYPE.MODAL)
            {
                // These rules pass when the parameter is absent. The value "0" is the right
                // operand, so a height of 0 or a non-numeric height fails.
                validationList.Add(new ComparisionalParamValidator(QBBrowserParam.HEIGHT, "0", isGreaterThan));
                validationList.Add(new ComparisionalParamValidator(QBBrowserParam.WIDTH, "0", isGreaterThan));
            }
            return validationList;
        }
    }
}
