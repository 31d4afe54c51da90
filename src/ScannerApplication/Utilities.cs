using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ScannerApplication
{
  public static class Utilities
  {
    private static readonly HttpClient httpClient = new HttpClient();

    /// <summary>
    /// Writes the image to the stream as a JPEG of the given quality (0-100), shrunk to fit within
    /// maxWidth by maxHeight with its proportions kept; a smaller image keeps its size.
    /// </summary>
    public static void Save(Image image, int maxWidth, int maxHeight, int quality, Stream stream)
    {
      double ratio = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
      int width = (int)Math.Round(image.Width * ratio);
      int height = (int)Math.Round(image.Height * ratio);

      using (Bitmap bitmap = new Bitmap(width, height))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
          graphics.DrawImage(image, 0, 0, width, height);
        }

        ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
        EncoderParameters parameters = new EncoderParameters(1);
        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
        bitmap.Save(stream, jpegCodec, parameters);
      }
    }

    /// <summary>
    /// Posts a page to the web application at hostName as JSON {"Identifier": ..., "Image": base64
    /// JPEG}; a null Image tells it that the scan is finished. The outcome goes to LogHub.
    /// </summary>
    public static async Task UploadString(string imageString, string identifier, string hostName)
    {
      string what = imageString != null ? "Opplasting av side" : "Melding om ferdig scanning";
      string json = JsonConvert.SerializeObject(new { Identifier = identifier, Image = imageString });
      try
      {
        using (HttpResponseMessage response = await httpClient.PostAsync(hostName, new StringContent(json, Encoding.UTF8, "application/json")))
        {
          LogHub.OnLogItemAvailable(what + ": " + (int)response.StatusCode + " " + response.ReasonPhrase);
        }
      }
      catch (Exception ex)
      {
        LogHub.OnLogItemAvailable(what + " feilet: " + ex.Message);
      }
    }
  }
}
