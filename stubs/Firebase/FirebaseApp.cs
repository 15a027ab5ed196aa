// Stand-in for Firebase's FirebaseApp: the dependency check answers Available (a test may set another answer) and the default app is a plain object.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public sealed class FirebaseApp
    {
        public const string DefaultName = "__FIRAPP_DEFAULT";

        static FirebaseApp defaultInstance;
        static readonly object sync = new object();

        FirebaseApp(string _name)
        {
            Name = _name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The default app, created on first use.
        /// </summary>
        public static FirebaseApp DefaultInstance
        {
            get
            {
                lock (sync)
                {
                    if (defaultInstance == null)
                    {
                        defaultInstance = new FirebaseApp(DefaultName);
                    }
                    return defaultInstance;
                }
            }
        }

        /// <summary>
        /// For tests only: what the dependency check answers; Available, as nothing is missing on this machine.
        /// </summary>
        public static DependencyStatus DependencyStatusForTest = DependencyStatus.Available;

        /// <summary>
        /// Already completed with DependencyStatusForTest.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatusForTest);
        }
    }
}
