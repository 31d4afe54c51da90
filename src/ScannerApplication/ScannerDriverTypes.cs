/*
 * Scanner driver kinds, TWAIN or WIA; UKJENT, being 0, is the enum's default value.
 */
namespace ScannerApplication
{
    public enum ScannerDriverTypes
    {
        UKJENT = 0,
        TWAIN = 1,
        WIA = 2
    }
}
