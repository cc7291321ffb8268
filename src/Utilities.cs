/*
 * Holds shared helpers: a lookup of named strings from the assembly's embedded strings resources,
 * a factory for argument-out-of-range exceptions, and a setter for one array element.
 */
using System;
using System.Resources;

namespace Infragistics.Documents.Excel
{
    internal static class Utilities
    {
        #region Member Variables

        private static readonly ResourceManager _resources = new ResourceManager("Infragistics.Documents.Excel.strings", typeof(Utilities).Assembly);

        #endregion Member Variables

        #region Methods

        internal static ArgumentOutOfRangeException CreateArgumentOutOfRangeException(string paramName, object actualValue, string message)
        {
            return new ArgumentOutOfRangeException(paramName, actualValue, message);
        }

        internal static string GetString(string name)
        {
            return _resources.GetString(name);
        }

        internal static void PopulateArray<T>(T[] array, int index, T value)
        {
            // An index outside the array throws IndexOutOfRangeException.
            array[index] = value;
        }

        #endregion Methods
    }
}
