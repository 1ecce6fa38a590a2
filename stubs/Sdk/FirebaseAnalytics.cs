// Stand-in for Firebase Analytics (Firebase.Analytics): each event and user property is written as
// one line to standard error; nothing is sent.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.Error.WriteLine("[Analytics] " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
        }

        /// <summary>
        /// A null property is logged here as an empty value, while Firebase removes the user
        /// property when given null.
        /// </summary>
        public static void SetUserProperty(string name, string property)
        {
            Console.Error.WriteLine("[Analytics] user property " + name + "=" + property);
        }
    }
}
