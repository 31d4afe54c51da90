// Stand-in scanner folders, shared by the TWAIN and WIA stand-ins (a device here): a scanner of a
// kind ("twain", "wia") is a folder $SCANNER_STANDIN_DIR/<kind>/<name>/, and its image files, in
// name order, are the pages in its feeder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class StandInScanners
{
  private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpeg", ".jpg", ".png", ".tif", ".tiff" };

  public static string Folder(string kind, string name)
  {
    return Path.Combine(Environment.GetEnvironmentVariable("SCANNER_STANDIN_DIR") ?? string.Empty, kind, name);
  }

  public static IEnumerable<string> Names(string kind)
  {
    string root = Folder(kind, string.Empty);
    return Directory.Exists(root)
      ? Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)
      : Enumerable.Empty<string>();
  }

  public static IEnumerable<string> Pages(string folder)
  {
    return Directory.GetFiles(folder)
      .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
      .OrderBy(f => f, StringComparer.Ordinal);
  }
}
