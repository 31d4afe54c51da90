using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using WebSocketsCmd.Server.Commands;
using Xunit;

namespace ScannerApplication.Tests
{
  /// <summary>
  /// What a user does, each through the program as MainForm joins its parts.
  /// </summary>
  public class ScannerModuleTests : IDisposable
  {
    private readonly TestProgram program = new TestProgram();
    private readonly TestWebApplication web = new TestWebApplication();

    public void Dispose()
    {
      program.Dispose();
      web.Dispose();
    }

    /// <summary>
    /// Field reads private fields by name, so renaming these fields in MainForm breaks the tests.
    /// </summary>
    private Label ChoiceLabel => TestProgram.Field<Label>(program.Form, "scanSourcesLabel");
    private Button CloseButton => TestProgram.Field<Button>(program.Form, "closeButton");

    [Fact]
    public void FirstStartAsksForAScannerAmongTwainAndWiaOnes()
    {
      program.AddScanner("twain", "Kontor", new Size(10, 10));
      // This TWAIN source is expected to be missing from the list below, even though its folder
      // exists like the others.
      program.AddScanner("twain", "WIA-Kontor", new Size(10, 10));
      program.AddScanner("wia", "Foto", new Size(10, 10));
      program.Start();

      Assert.True(program.On(f => f.Visible));
      // Entries read as name and kind in brackets, TWAIN sources before WIA ones.
      Assert.Equal(new[] { "Kontor (TWAIN)", "Foto (WIA)" }, program.On(f => program.Scanners.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
      Assert.Equal("Vennligst velg en scanner fra listen!", program.On(f => ChoiceLabel.Text));
      Assert.Equal(Color.Red, program.On(f => ChoiceLabel.ForeColor));
      Assert.True(program.On(f => program.Scanners.DroppedDown));
      // Close stays disabled until a scanner is chosen, so the window cannot be hidden without a
      // choice.
      Assert.False(program.On(f => CloseButton.Enabled));
    }

    [Fact]
    public void ChosenScannerIsSavedAndTheNextStartStaysInTheTrayWhileItIsThere()
    {
      // The folder is kept so that deleting it later removes the scanner.
      string folder = program.AddScanner("twain", "Kontor", new Size(10, 10));
      program.Start();
      program.Choose("Kontor (TWAIN)");

      // The registry key was cleared in TestProgram's constructor, so this value can only come
      // from Choose.
      ScannerInfo saved = RegistryHandler.GetScannerInfo();
      Assert.Equal("Kontor", saved.Name);
      Assert.Equal(ScannerDriverTypes.TWAIN, saved.ScannerDriverType);
      Assert.Equal("Valgt scanner:", program.On(f => ChoiceLabel.Text));
      Assert.Equal(SystemColors.ControlText, program.On(f => ChoiceLabel.ForeColor));
      Assert.True(program.On(f => CloseButton.Enabled));
      // The close button hides the window rather than ending the program.
      program.On(f => { CloseButton.PerformClick(); return 0; });
      Assert.False(program.On(f => f.Visible));

      // Start calls Stop first, so this is a new MainForm reading the saved choice; it stays
      // hidden while that scanner is listed.
      program.Start();
      Assert.False(program.On(f => f.Visible));

      Directory.Delete(folder, true);
      program.Start();
      Assert.True(program.On(f => f.Visible));
    }

    /// <summary>
    /// With a TWAIN source named Kontor, KONTOR saved as TWAIN matches despite its case, so the
    /// window stays hidden; Kontor saved as WIA matches nothing, so the window opens.
    /// </summary>
    [Theory]
    [InlineData("KONTOR", ScannerDriverTypes.TWAIN, false)]
    [InlineData("Kontor", ScannerDriverTypes.WIA, true)]
    public void SavedChoiceMatchesAListedScannerOfItsKindWhateverTheCase(string name, ScannerDriverTypes kind, bool windowOpens)
    {
      program.AddScanner("twain", "Kontor", new Size(10, 10));
      RegistryHandler.SetScannerInfo(new ScannerInfo { Name = name, ScannerDriverType = kind });
      program.Start();

      Assert.Equal(windowOpens, program.On(f => f.Visible));
    }

    [Fact]
    public void WindowCloseHidesOnlyOnceAScannerIsChosenAndTheTrayMenuShowsOrEnds()
    {
      program.AddScanner("twain", "Kontor", new Size(10, 10));
      program.Start();
      // Closing before a choice leaves the window open.
      program.On(f => { f.Close(); return 0; });
      Assert.True(program.On(f => f.Visible));

      program.Choose("Kontor (TWAIN)");
      program.On(f => { f.Close(); return 0; });
      Assert.False(program.On(f => f.Visible));

      // The tray menu item shows the window again, and Stop then ends the program through the exit
      // menu item.
      program.Click("innstillingerToolMenuItem");
      Assert.True(program.On(f => f.Visible));
      Assert.True(program.Stop());
    }

    [Fact]
    public void StartScanUploadsEachTwainPageInOrderThenSignalsTheEnd()
    {
      // The expected sizes below agree with Save given a 1200 by 1200 bound: 2400x1200 gives a
      // ratio of min(0.5, 1) = 0.5, so 1200x600; 1300x2600 gives min(0.92, 0.46), so 600x1200;
      // 600x900 would have a ratio above 1, which is capped at 1.
      program.AddScanner("twain", "Kontor", new Size(2400, 1200), new Size(600, 900), new Size(1300, 2600));
      RegistryHandler.SetScannerInfo(new ScannerInfo { Name = "Kontor", ScannerDriverType = ScannerDriverTypes.TWAIN });
      program.Start();
      Guid identifier = Guid.NewGuid();

      // The bad message goes over the same connection first; the later StartScan must still be
      // handled, and the log check below confirms it.
      program.Send("ikke json");
      program.Send(TestProgram.StartScan(identifier, web.Address));

      // Pages arrive in file-name order, side0 to side2.
      foreach (Size expected in new[] { new Size(1200, 600), new Size(600, 900), new Size(600, 1200) })
      {
        JObject upload = web.Next();
        Assert.Equal(identifier.ToString(), (string)upload["Identifier"]);
        Image page = TestWebApplication.Page(upload);
        Assert.Equal(ImageFormat.Jpeg, page.RawFormat);
        Assert.Equal(expected, page.Size);
      }
      JObject end = web.Next();
      Assert.Equal(identifier.ToString(), (string)end["Identifier"]);
      Assert.Equal(JTokenType.Null, end["Image"].Type);

      string[] log = program.On(f => TestProgram.Field<ListView>(f, "logListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
      Assert.Contains(log, l => l.StartsWith("Lytter på ws://localhost:"));
      Assert.Contains(log, l => l.StartsWith("Ugyldig melding"));
      Assert.Contains("Mottok kommando StartScan", log);
    }

    [Fact]
    public void StartScanDuringAScanIsIgnored()
    {
      program.AddScanner("twain", "Kontor", new Size(10, 10));
      RegistryHandler.SetScannerInfo(new ScannerInfo { Name = "Kontor", ScannerDriverType = ScannerDriverTypes.TWAIN });
      program.Start();
      Guid first = Guid.NewGuid(), during = Guid.NewGuid(), after = Guid.NewGuid();
      SemaphoreSlim handled = new SemaphoreSlim(0);
      // Added after MainForm subscribed in Start, so this handler runs after the form's handler
      // for each command.
      CommandAvailableEventHandler afterForm = (sender, e) => handled.Release();
      ScannerCommandQueue.CommandAvailable += afterForm;
      // The listener blocks before answering the first scan's page, so the second StartScan
      // arrives while that scan is still uploading; the handler waits until the form has dealt
      // with it.
      web.BeforeAnswer = upload =>
      {
        if ((Guid)upload["Identifier"] == first && upload["Image"].Type != JTokenType.Null)
        {
          program.Send(TestProgram.StartScan(during, web.Address));
          Assert.True(handled.Wait(10000));
        }
      };

      try
      {
        program.Send(TestProgram.StartScan(first, web.Address));
        Assert.True(handled.Wait(10000));
        Assert.Equal(first, (Guid)web.Next()["Identifier"]);
        // The page and the end marker of the first scan; the next upload below must belong to the
        // later scan, with nothing from the one sent during the scan.
        Assert.Equal(first, (Guid)web.Next()["Identifier"]);

        program.Send(TestProgram.StartScan(after, web.Address));
        Assert.Equal(after, (Guid)web.Next()["Identifier"]);
      }
      finally
      {
        // ScannerCommandQueue is static and outlives the test, so the handler must be removed.
        ScannerCommandQueue.CommandAvailable -= afterForm;
      }
    }

    [Fact]
    public void StartScanWithNoScannerChosenOpensTheWindowAndSignalsTheEnd()
    {
      program.Start();
      program.Send(TestProgram.StartScan(Guid.NewGuid(), web.Address));

      // Even without a chosen scanner, the web page gets the end marker with a null Image.
      Assert.Equal(JTokenType.Null, web.Next()["Image"].Type);
      Assert.True(program.On(f => f.Visible));
    }

    [Fact]
    public void FailedScanShowsTheErrorOpensTheWindowAndSignalsTheEnd()
    {
      string folder = program.AddScanner("twain", "Kontor", new Size(10, 10));
      RegistryHandler.SetScannerInfo(new ScannerInfo { Name = "Kontor", ScannerDriverType = ScannerDriverTypes.TWAIN });
      program.Start();
      // Deleted after Start, so the saved choice was valid at startup but the scan itself fails.
      Directory.Delete(folder, true);

      program.Send(TestProgram.StartScan(Guid.NewGuid(), web.Address));

      Form box = null;
      // Polls up to 200 times 50 ms, about 10 seconds, for the error box, looked up by its title
      // on the UI thread.
      for (int i = 0; i < 200 && box == null; i++)
      {
        Thread.Sleep(50);
        box = program.On(f => Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Text == "Skanning feilet"));
      }
      Assert.NotNull(box);
      Assert.StartsWith("Feilmelding ved scanning:\n", TestProgram.Field<string>(box, "msgbox_text"));
      // The box belongs to the UI thread, so it is closed through Invoke.
      box.Invoke((Action)box.Close);

      Assert.Equal(JTokenType.Null, web.Next()["Image"].Type);
      Assert.True(program.On(f => f.Visible));
    }

    [Fact]
    public void WiaScannerIsListedChosenAndItsFirstPageScanned()
    {
      // Two pages lie in the folder, but WIA transfers only the first, so a single page upload is
      // followed by the end marker; 300x200 fits within the bound and keeps its size.
      program.AddScanner("wia", "Foto", new Size(300, 200), new Size(40, 50));
      program.Start();
      program.Choose("Foto (WIA)");
      Assert.Equal(ScannerDriverTypes.WIA, RegistryHandler.GetScannerInfo().ScannerDriverType);
      Assert.Equal(@"STANDIN\Foto", RegistryHandler.GetScannerInfo().WiaDeviceId);

      program.Send(TestProgram.StartScan(Guid.NewGuid(), web.Address));

      Assert.Equal(new Size(300, 200), TestWebApplication.Page(web.Next()).Size);
      Assert.Equal(JTokenType.Null, web.Next()["Image"].Type);
    }

    [Fact]
    public void EdgeMenuGrantsAndTakesBackLoopbackAccess()
    {
      string exempted = Path.GetTempFileName();
      Environment.SetEnvironmentVariable("CHECKNETISOLATION_FILE", exempted);
      Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs")) + ":" + Environment.GetEnvironmentVariable("PATH"));
      program.Start();

      program.Click("edgeButtonMenuOpen");
      // Opening adds the Edge package name to the exemptions; locking removes it again.
      Assert.Equal(new[] { "Microsoft.MicrosoftEdge_8wekyb3d8bbwe" }, File.ReadAllLines(exempted));
      program.Click("edgeButtonMenuLock");
      Assert.Empty(File.ReadAllLines(exempted));
      Assert.True(program.On(f => f.IsHandleCreated));
    }
  }
}
