using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;


namespace FenriVex.Browser.Validators
{
    internal class ComparisionalParamValidator : IValidationRule
    {
        string _paramKey;
        string _value;
        System.Func<int, int, bool> _lambda;
        public ComparisionalParamValidator(string paramKey, string value, System.Func<int, int, bool> lambda)
        {
            _paramKey = paramKey;
            _value = value;
            _lambda = lambda;
        }

        /// <summary>
        /// Returns false rather than throwing, so non-numeric or overflowing input is reported as a
        /// validation failure.
        /// </summary>
        public bool Validate(ExpandoObject obj)
        {
            try
            {
                string compareValue = ExpandoHelper.getValueFromExpandoObj(obj, _paramKey);

                // An empty value passes; a value stored as a non-string also reads as empty and
                // passes.
                if (string.IsNullOrEmpty(compareValue)) return true;//Since this param is not available.

                // The page value is the left operand: lambda(param, reference), e.g. (600, 0) for
                // n1 > n2 gives true.
                return _lambda(System.Convert.ToInt32(compareValue), System.Convert.ToInt32(_value));

            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        public string getErrorDescription()
        {
            return "Validation failed for " + (_paramKey ?? string.Empty);
        }
    }

    public abstract class ExpandoValidator
    {

        List<IValidationRule> _rules;
        /// <summary>
        /// You can mandate this method to return all your validation rules in child classes
        /// </summary>
        /// <returns>Returns List of all validation rules the caller will check against the rules</returns>
        public abstract List<IValidationRule> GetValidationRules();
        /// <summary>
        /// Stops at the first failing rule and throws; it never returns false. The rules are
        /// rebuilt on every call.
        /// </summary>
        public bool Validate(ExpandoObject obj)
        {
            bool retVal = true;
            foreach (var rule in GetValidationRules())
            {
                retVal = rule.Validate(obj);
                if (retVal == false)
                {
                    throw new QBBrowserException(QBBrowserException.QBBrowserErrors.PARAM_VALIDATION_FAILED, rule.getErrorDescription());
                }
            }
            return retVal;
        }
    }

    internal class MandatoryParamValidationRule : IValidationRule
    {
        string _paramKey;
        string _value;
        List<string> _values;
        /// <summary>
        /// Defaults to true, so only the bool constructor can make a parameter required to be
        /// non-empty.
        /// </summary>
        bool _canEmpty = true;

        //Some of the params like browserinstanceId will be filled in by the caller, so those params should be left empty 
        public MandatoryParamValidationRule(string paramKey, bool canEmpty)
        {
            _paramKey = paramKey;
            _canEmpty = canEmpty;
        }

        /// <summary>
        /// MandatoryParamValidator validates for (a) Empty Param for those params which cant be Empty.
        /// (b) Matching of value for the param. These values are also listed .
        /// </summary>
        /// <param name="paramKey"></param>
        /// <param name="value"></param>
        public MandatoryParamValidationRule(string paramKey, string value)
        {
            _paramKey = paramKey;
            _value = value;
        }

        /// <summary>
        /// An empty value fails here unless the list holds an empty string, even though _canEmpty
        /// is true.
        /// </summary>
        public MandatoryParamValidationRule(string paramKey, List<string> values)
        {
            _paramKey = paramKey;
            _values = values;
        }

        bool IValidationRule.Validate(ExpandoObject obj)
        {
            System.StringComparison comparer = System.StringComparison.OrdinalIgnoreCase;
            var paramKeyAndValue = obj.FirstOrDefault((x) =>
            {
                return string.Equals(x.Key, _paramKey, comparer);

            });
            // Any value type is compared through ToString, unlike ExpandoHelper, which only reads
            // strings.
            string value = (paramKeyAndValue.Value ?? "").ToString();
            if (string.IsNullOrEmpty(value))
            {
                if (!_canEmpty) return false;
            }

            // With a fixed expected value, equality ignores case; an empty value fails unless
            // _value is empty.
            if (_value != null && !string.Equals(_value, value, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (_values != null && !_values.Contains(value, System.StringComparer.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        public string getErrorDescription()
        {
            return "Validation failed for " + (_paramKey ?? string.Empty);
        }
    }

}
