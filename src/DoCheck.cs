using System;
using System.Linq;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Contains static methods to verify conditions.
    /// </summary>
    /// <remarks>
    /// DoCheck provides functions for checking conditions like "is a file present" and so on.
    /// </remarks>
    public static class DoCheck
    {
        /// <summary>
        /// Determines whether an instance is of a specified type or of a type derived from it.
        /// </summary>
        /// <returns>True if expected is not null and actual is an instance of expected, false otherwise.</returns>
        public static bool IsInstanceOfType(Type expected, object actual)
        {
            // Returns false for a null actual as well, since Type.IsInstanceOfType does so.
            return expected != null && expected.IsInstanceOfType(actual);
        }

        /// <summary>
        /// Determines whether destinationType is assignable from an instance of the sourceInstance type.
        /// </summary>
        /// <remarks>
        /// destinationType is assignable from sourceInstance's type if: <br/>
        /// - Both types are the same. <br/>
        /// - destinationTyp is an interface and sourceInstance's type implements this interface <br/>
        /// - destinationType is a superclass of sourceInstance
        /// </remarks>
        /// <param name="destinationType">Type of destination</param>
        /// <param name="sourceInstance">Instance of source type</param>
        /// <returns>True if destinationType is assignable from sourceInstance's type or if sourceInstance is null, false otherwise.</returns>
        public static bool IsAssignableFrom(Type destinationType, object sourceInstance)
        {
            if (null != destinationType && null != sourceInstance)
            {
                return destinationType.IsAssignableFrom(sourceInstance.GetType());
            }
            else
            {
                // A null instance counts as assignable to any type, even when destinationType is
                // null; a null destinationType with a non-null instance gives false.
                return null == sourceInstance;
            }
        }

        /// <summary>
        /// Determines whether sub is a subclass of parent.
        /// </summary>
        public static bool IsSubclassOf(Type sub, Type parent)
        {
            // The same type is not its own subclass, and an interface parent never matches, so use
            // IsAssignableFrom for those cases.
            return null != sub && sub.IsSubclassOf(parent);
        }

        /// <summary>
        /// Determines whether the file specified by the fileName parameter exists.
        /// </summary>
        /// <returns>True if the file exists, false otherwise</returns>
        public static bool FileExists(string fileName)
        {
            return System.IO.File.Exists(fileName);
        }

        /// <summary>
        /// Determines whether the file specified by the fileName parameter is read-only.
        /// </summary>
        /// <returns>True if the file is read-only, false otherwise</returns>
        /// <exception cref="System.IO.FileNotFoundException">Thrown if the file does not exists</exception>
        public static bool FileIsReadOnly(string fileName)
        {
            // Throws instead of returning false when the file is missing.
            return (0 != (System.IO.File.GetAttributes(fileName) & System.IO.FileAttributes.ReadOnly));
        }

        /// <summary>
        /// Determines whether the given path refers to an existing directory on disk.
        /// </summary>
        /// <returns>True if the path refers to a directory that exists, false otherwise</returns>
        public static bool DirectoryExists(string directoryName)
        {
            return System.IO.Directory.Exists(directoryName);
        }

        /// <summary>
        /// Gets the number of enumeration members of an enumeration type
        /// </summary>
        /// <param name="enumType">The number of members of this enumeration will be determined</param>
        public static int NumberOfEnumMembers( Type enumType )
        {
            // Counts values, so enum members sharing one numeric value are each counted; a
            // non-enum type throws ArgumentException.
            return Enum.GetValues( enumType ).Length;
        }

        public static bool IsInfinity( float value )
        {
            return float.IsInfinity( value );
        }

        public static bool IsInfinity( double value )
        {
            return double.IsInfinity( value );
        }

        public static bool IsNotANumber( float value )
        {
            return float.IsNaN( value );
        }

        public static bool IsNotANumber( double value )
        {
            return double.IsNaN( value );
        }

        public static bool IsEqual( double value0, double value1, double tolerance )
        {
            // Relative test: the allowed gap is tolerance times the mean magnitude. Example: 1.0
            // and 1.0000000000005 differ by 5e-13, below 1e-12 times 1.0, so they are equal. Exact
            // equality is tested first because near zero the bound is tiny, and with opposite
            // values such as 1 and -1 it is zero. NaN never matches.
            return value0 == value1 
                || Math.Abs( value0 - value1 ) < 0.5 * tolerance * Math.Abs( value0 + value1 );
        }

        public static bool IsEqual( double value0, double value1 )
        {
            return IsEqual( value0, value1, defaultTolerance );
        }

        public static bool IsGreaterOrEqual( double value, double refValue, double tolerance )
        {
            // Values slightly below refValue still pass when they are within the relative
            // tolerance.
            return ( value > refValue ) || IsEqual( value, refValue, tolerance );
        }

        public static bool IsGreaterOrEqual(double value, double refValue)
        {
            return IsGreaterOrEqual(value, refValue, defaultTolerance);
        }

        public static bool IsLessOrEqual( double value, double refValue, double tolerance )
        {
            return (value < refValue) || IsEqual( value, refValue, tolerance );
        }

        public static bool IsLessOrEqual( double value, double refValue )
        {
            return IsLessOrEqual( value, refValue, defaultTolerance );
        }

        public static bool IsInInterval( double x, double x0, double x1, double tolerance )
        {
            // Both ends are inclusive within tolerance; with x0 greater than x1 only values near
            // both bounds can pass.
            return IsGreaterOrEqual( x, x0, tolerance ) && IsLessOrEqual( x, x1, tolerance );
        }

        public static bool IsInInterval( double x, double x0, double x1 )
        {
            return IsInInterval( x, x0, x1, defaultTolerance );
        }

        /// <summary>
        /// Relative, not absolute: 1e-12 of the mean magnitude of the compared values.
        /// </summary>
        private static double defaultTolerance = 1e-12;

        /// <summary>
        /// Checks whether the given type implements the specified interface
        /// </summary>
        public static bool ImplementsInterface<classType, interfaceType>()
            where classType : class, new()
            where interfaceType : class
        {
            // GetInterfaces includes interfaces inherited from base classes and other interfaces,
            // so indirect implementation also returns true.
            return typeof(classType).GetInterfaces().Contains(typeof(interfaceType));
        }
    }
}
