namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// Alignment of a symbol text; the text-note names (LEFTBOTTOM...), the model-text names
    /// (Left_Bottom...) and the label names (bottomLeftAlign...) of one position are the same value.
    /// </summary>
    public enum textAlignmentFlag
    {
        DEFAULT_ALIGNMENT = 0,
        LEFTBOTTOM = 1, Left_Bottom = LEFTBOTTOM, bottomLeftAlign = LEFTBOTTOM,
        CENTERBOTTOM = 2, Center_Bottom = CENTERBOTTOM, bottomCenterAlign = CENTERBOTTOM,
        RIGHTBOTTOM = 3, Right_Bottom = RIGHTBOTTOM, bottomRightAlign = RIGHTBOTTOM,
        LEFTMIDDLE = 4, Left_Middle = LEFTMIDDLE, middleLeftAlign = LEFTMIDDLE,
        CENTERMIDDLE = 5, Center_Middle = CENTERMIDDLE, middleCenterAlign = CENTERMIDDLE,
        RIGHTMIDDLE = 6, Right_Middle = RIGHTMIDDLE, middleRightAlign = RIGHTMIDDLE,
        LEFTTOP = 7, Left_Top = LEFTTOP, topLeftAlign = LEFTTOP,
        CENTERTOP = 8, Center_Top = CENTERTOP, topCenterAlign = CENTERTOP,
        RIGHTTOP = 9, Right_Top = RIGHTTOP, topRightAlign = RIGHTTOP,
        LEFTAUTO = 10, CENTERAUTO = 11, RIGHTAUTO = 12,
        Left_Baseline = 13, Center_Baseline = 14, Right_Baseline = 15,
        labelLeftBottomAlign = 16, labelRightBottomAlign = 17, labelRightAlign = 18,
        overRotation = 19
    }
}
