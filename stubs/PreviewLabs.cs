// Replacement for the outside library PreviewLabs.PlayerPrefs (not that library): strings kept in
// a file of their own in the working directory, written on Flush.
namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static readonly UnityEngine.PrefsFile file = new UnityEngine.PrefsFile("PreviewLabsPlayerPrefs.json");
        public static string GetString(string key) => file.Values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => file.Values[key] = value;
        public static void Flush() => file.Write();
    }
}
