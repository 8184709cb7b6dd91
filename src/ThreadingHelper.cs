namespace torneTec.SystemDesk.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    /// <summary>
    /// This is a static generic helper class for the thread specific object storing.
    /// </summary>
    /// <typeparam name="T">The generice object type.</typeparam>
    public static class ThreadingHelper<T>
    {
        #region Properties

        /// <summary>
        /// Used to store the objects for a specific thread.
        /// </summary>
        static readonly IDictionary<int, T> threadSpecificObjects = new Dictionary<int, T>();

        #endregion

        /// <summary>
        /// Gets the thread specific object. If the current thread has no object it will be created.
        /// </summary>
        /// <returns>Returns a object which is created for the current thread.</returns>
        public static T GetThreadSpecificObject()
        {
            // T must have a public parameterless constructor, or this fails at runtime.
            return ThreadingHelper<T>.GetThreadSpecificObject(() => Activator.CreateInstance<T>());
        }

        /// <summary>
        ///  Gets the thread specific object. If the current thread has no object it will be created.
        /// </summary>
        /// <param name="createObjectFunc">A void funciton reference which creates the function for the current thread.</param>
        /// <returns>Returns a object which is created for the current thread.</returns>
        public static T GetThreadSpecificObject(Func<T> createObjectFunc)
        {
            // Keyed by managed thread id. Each closed T has its own dictionary, and entries are
            // never removed.
            int threadId = Thread.CurrentThread.ManagedThreadId;

            T retVal;
            lock (threadSpecificObjects)
            {
                // When an entry exists, the factory is not called.
                if (threadSpecificObjects.ContainsKey(threadId) == true)
                {
                    retVal = threadSpecificObjects[threadId];
                }
                else
                {
                    // The factory runs under the lock. It must not request the same T on this
                    // thread, or the later Add for the same id throws. If it throws, nothing is
                    // stored.
                    retVal = createObjectFunc();
                    threadSpecificObjects.Add(threadId, retVal);
                }
            }

            return retVal;
        }
    }
}
