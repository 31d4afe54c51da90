/*
 * Contract for scanner access: list installed scanners, check whether one is available, and scan
 * from it into images.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ScannerApplication
{
    interface IScannerInterface
    {
        List<ScannerInfo> GetInstalledScanners();

        bool CheckScannerAvailability(ScannerInfo scannerInfo);

        List<Image> Scan(ScannerInfo scannerInfo);
    }
}
