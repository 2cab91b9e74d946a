// Stand-in for Unity's ad service: no network, no SDK. It counts the ads shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported { get; set; } = true;

        public static bool isInitialized { get; set; }

        /// <summary>
        /// How many ads have been shown.
        /// </summary>
        public static int shown { get; set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady() => isInitialized;

        public static void Show()
        {
            shown++;
            Debug.Log("Ad shown");
        }
    }
}
