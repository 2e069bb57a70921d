/// <summary>
/// The module's accessors of the native product model that the family conversion calls.
/// </summary>
internal partial class Module1
{
    // Material of a solid.
    internal static unsafe int goi(CQmrSolid* sd) { return sd->materialId; }

    // Whether a solid's existence is driven by a parameter, and that parameter's name.
    internal static unsafe bool gok(CQmrSolid* sd) { return sd->existenceParam != null; }

    internal static unsafe char* gol(CQmrSolid* sd) { return sd->existenceParam; }

    // Model type of a model, and the number of its parent models.
    internal static unsafe MODEL_TYPE ggr(CQmodelRfa* qmdRfaMdl) { return qmdRfaMdl->modelType; }

    internal static unsafe int gpw(CQmodelRfa* qmdRfaMdl) { return qmdRfaMdl->parentCount; }

    // The links of a solid to design planes: the list, and the link at an index.
    internal static unsafe CQmrIdList* goc(CQmrSolid* sd) { return sd->links; }

    internal static unsafe int gqz(CQmrIdList* links, int index) { return links->ids[index]; }

    // The design plane a link refers to, and the plane's id.
    internal static unsafe CQmrDsgPlane* gri(CQmodelRfa* qmdRfaMdl, int linkId) { return qmdRfaMdl->getDsgPlane(linkId); }

    internal static unsafe int gnp(CQmrDsgPlane* plane) { return plane->id; }

    internal static unsafe void deleteSymbolModel(CMcSymbolModel* sm, uint flags)
    {
        ggg(sm);
        std.Crt.delete(sm);
    }

    internal static unsafe HWND__* GetActiveWindow() { return Win32.GetActiveWindow(); }

    // Detail type of a model, and its detail mode with the levels for catalogue and HVAC detail.
    internal static unsafe short getQmodelDetailType(CQmodel* qm) { return qm->detailType; }

    internal static unsafe void setQmodelDetailType(CQmodel* qm, short detailMode, short detailCAT, short detailHVAC)
    {
        qm->detailMode = detailMode;
        qm->levelOfDetail = detailCAT;
        qm->subLevelOfDetail = detailHVAC;
    }
}
