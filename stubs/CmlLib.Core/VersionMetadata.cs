// Stand-in for CmlLib.Core: what a version list tells of each version.
namespace CmlLib.Core.VersionMetadata
{
    public enum MVersionType { Release, Snapshot, OldAlpha, OldBeta, Custom }

    public class MVersionMetadata
    {
        public MVersionMetadata(string name, string type, string url)
        {
            Name = name;
            Type = type;
            Url = url;
        }

        public string Name { get; }
        public string Type { get; }
        // Where the version JSON is served; null for a version only found in the game folder.
        public string Url { get; }

        public MVersionType GetVersionType()
        {
            switch (Type)
            {
                case "release": return MVersionType.Release;
                case "snapshot": return MVersionType.Snapshot;
                case "old_alpha": return MVersionType.OldAlpha;
                case "old_beta": return MVersionType.OldBeta;
                default: return MVersionType.Custom;
            }
        }
    }
}
