/*
 * Lazily creates one shared T on the first read of Instance; Lazy's default mode is thread-safe.
 */
namespace Common.CineData
{
    using System;

    public class Singleton<T>
        where T : class, new()
    {
        Singleton()
        {
        }

        public static T Instance
        {
            get { return instance.Value; }
        }

        private static readonly Lazy<T> instance = new Lazy<T>(() => new T());
    }
}
