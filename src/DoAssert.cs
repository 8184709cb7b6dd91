using System;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Contains static methods to assist with programming by contract.
    /// </summary>
    public static class DoAssert
    {
        /// <summary>
        /// Evaluates whether the given argument is null.
        /// </summary>
        /// <param name="argument">The argument that should be checked</param>
        /// <param name="argumentName">The parameter name that will be passed to the
        /// ArgumentNullException constructor in case the given argument is a null reference</param>
        /// <exception cref="ArgumentNullException">Thrown if argument is a null reference</exception>
        public static void IfArgumentNull<T>(T argument, string argumentName) where T : class
        {
            // Comparing to null is valid because T is constrained to reference types.
            if (null == argument)
            {
                throw new ArgumentNullException(argumentName);
            }
        }
    }
}
