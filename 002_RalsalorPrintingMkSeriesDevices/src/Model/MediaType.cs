namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// The media kinds the module registers its services under; only the names are used, as the
    /// registration keys.
    /// </summary>
    public enum MediaType
    {
        Continuous,
        EplEpf,
        Ppq,
        PpqHorizontal,
        Plt,
        Pltf,
        PltfColumn,
        Pln,
        Ppt,
        Ppd,
        Ppl,
        Ppx,
        PCT,
        Dek,
        Ladder,
        WmLadder,
        CmSingle,
        CmGroup,
        Segmented,
        Skeleton,
        GrialsColoredDietMedia,
        MK9
    }
}
