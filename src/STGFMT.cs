/*
 * Names four format values with explicit, non-consecutive numbers: 0, 3, 4 and 5.
 */
namespace torneTec.SystemDesk.Core
{
    public enum STGFMT
    {
        STGFMT_STORAGE = 0,
        STGFMT_FILE = 3,
        STGFMT_ANY = 4,
        STGFMT_DOCFILE = 5,
    }
}
