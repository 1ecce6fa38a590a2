/// <summary>
/// Holds fixed layout numbers: a maximum cell size, several gap coefficients and a row count.
/// </summary>
public class Const
{
    public const float CELL_MAX_SIZE = 120f;
    public const float CELL_GAPH_COEF = 0.05f;
    public const float CELL_GAPV_COEF = 0.75f;
    public const float COL_GAP_COEF = 1.25f;
    public const float ROW_MAX_COUNT = 4f;
}
