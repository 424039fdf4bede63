/*
 * GetValue throws this when a required XPath parameter finds no value.
 */
using System;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class ParameterNotOptionalException : Exception
    {
        public ParameterNotOptionalException() : base("A parameter that is not optional is missing from the job item.")
        {
        }
    }
}
