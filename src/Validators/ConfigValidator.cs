/*
 * Validates configuration by requiring that the LogLevel key, matched without regard to case, has
 * a value convertible to int. TypeCheckingRule<T> finds the key and converts its string form with
 * Convert.ChangeType. It fails on a missing or empty value or on any conversion exception, and
 * ExpandoValidator.Validate then throws an exception naming the key.
 */
using System.Collections.Generic;
using System.Dynamic;
using System;
using FenriVex.Browser.Exceptions;
using System.Linq;


namespace FenriVex.Browser.Validators
{
    class ConfigValidator : ExpandoValidator
    {
        public override List<IValidationRule> GetValidationRules()
        {
            return new List<IValidationRule>()
            {
                new TypeCheckingRule<int>("LogLevel")
            };
        }
        class TypeCheckingRule<T> : IValidationRule
        {
            string _value;
            public TypeCheckingRule(string value)
            {
                _value = value;
            }

            public string getErrorDescription()
            {
                return "Validation failed for " + (_value ?? string.Empty);
            }

            public bool Validate(ExpandoObject obj)
            {
                System.StringComparison comparer = System.StringComparison.OrdinalIgnoreCase;
                var paramKeyAndValue = obj.FirstOrDefault((x) =>
                {
                    return string.Equals(x.Key, _value, comparer);
                });
                // A missing key gives a null Value, so value becomes empty. A non-string value is
                // checked through its ToString form; for example, a boxed 3 becomes "3" and
                // passes.
                string value = (paramKeyAndValue.Value ?? "").ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        var convertedVal = Convert.ChangeType(value, typeof(T));
                        if (convertedVal.GetType() == typeof(T))
                        {
                            return true;
                        }
                        return false;

                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

    }

}
