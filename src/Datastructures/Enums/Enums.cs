/*
 * Names the kinds of tile set subfolder and the version choices, with each member numbered from
 * zero in the order declared.
 */
namespace Plugin.SEM.Datastructures.Enums
{
    public enum TilesetSubDirs
    {
        Original,
        Acquired,
        AcquiredMini,
        LiveTracker,
        Registered,
        Deconvolved,
        Processed,
        Stabilization,
        Overview,
        Aligning,
        TestAfterAligning,
        Debris,
        InfoFile
    }

    public enum VsVersion
    {
        v13, v14, v20
    }
}
