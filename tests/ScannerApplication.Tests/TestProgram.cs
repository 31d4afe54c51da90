using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ScannerApplication.Properties;
using WebSocketsCmd.Server.Commands;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScannerApplication.Tests
{
  /// <summary>
  /// The program as Program.Main runs it: MainForm on a UI thread of its own, with stand-in
  /// scanners in a fresh folder, no saved choice at first, and a free web socket port.
  /// </summary>
  public sealed class TestProgram : IDisposable
  {
    private readonly string scannerDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    public MainForm Form;
    private Thread thread;
    private ClientWebSocket socket;

    public TestProgram()
    {
      Environment.SetEnvironmentVariable("SCANNER_STANDIN_DIR", scannerDir);
      Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUANENIX AS", false);
    }

    public string AddScanner(string kind, string name, params Size[] pages)
    {
      string folder = Path.Combine(scannerDir, kind, name);
      Directory.CreateDirectory(folder);
      for (int i = 0; i < pages.Length; i++)
      {
        using (Bitmap page = new Bitmap(pages[i].Width, pages[i].Height))
        {
          page.Save(Path.Combine(folder, "side" + i + ".png"), ImageFormat.Png);
        }
      }
      return folder;
    }

    public MainForm Start()
    {
      Stop();
      Settings.Default.WebSocketPort = FreePort();
      ManualResetEventSlim created = new ManualResetEventSlim();
      thread = new Thread(() =>
      {
        try { Form = new MainForm(new string[0]); } finally { created.Set(); }
        Application.Run(Form);
      });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      created.Wait();
      On(f => f.Visible);
      return Form;
    }

    /// <summary>
    /// Runs the action on the form's UI thread, after what the thread had queued.
    /// </summary>
    public T On<T>(Func<MainForm, T> action)
    {
      return (T)Form.Invoke(action, Form);
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public ComboBox Scanners => Field<ComboBox>(Form, "scanSourcesComboBox");

    /// <summary>
    /// Picks the scanner as the user does in the list.
    /// </summary>
    public void Choose(string scanner)
    {
      On(f =>
      {
        foreach (object item in Scanners.Items)
        {
          if (item.ToString() == scanner) Scanners.SelectedItem = item;
        }
        typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Scanners, new object[] { EventArgs.Empty });
        return 0;
      });
    }

    public void Click(string menuItem)
    {
      On(f => { Field<ToolStripMenuItem>(f, menuItem).PerformClick(); return 0; });
    }

    /// <summary>
    /// Ends the program with "Avslutt"; true when its UI thread has ended. The form leaves the
    /// static hubs, which outlive it in this process.
    /// </summary>
    public bool Stop()
    {
      if (Form == null) return true;
      socket?.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(5000);
      socket = null;
      LogHub.LogItemAvailable -= (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Form, "LogHub_LogItemAvailable");
      ScannerCommandQueue.CommandAvailable -= (CommandAvailableEventHandler)Delegate.CreateDelegate(typeof(CommandAvailableEventHandler), Form, "OnCommandAvailable");
      if (thread.IsAlive) Click("avsluttToolMenuItem");
      Form = null;
      return thread.Join(10000);
    }

    public void Dispose()
    {
      Stop();
    }

    /// <summary>
    /// Sends a text message to the program's web socket server over one connection that stays
    /// open, as the web page's does.
    /// </summary>
    public void Send(string message)
    {
      if (socket == null)
      {
        socket = new ClientWebSocket();
        socket.ConnectAsync(new Uri("ws://127.0.0.1:" + Settings.Default.WebSocketPort + "/"), CancellationToken.None).Wait();
      }
      socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
    }

    public static string StartScan(Guid identifier, string hostAddress)
    {
      return new JObject { ["Command"] = "StartScan", ["Identifier"] = identifier, ["HostAddress"] = hostAddress }.ToString();
    }

    public static int FreePort()
    {
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }
  }

  /// <summary>
  /// The web application's receiving end: keeps each upload's JSON body, in order.
  /// </summary>
  public sealed class TestWebApplication : IDisposable
  {
    public readonly string Address = "http://127.0.0.1:" + TestProgram.FreePort() + "/";
    public Action<JObject> BeforeAnswer = upload => { };
    private readonly HttpListener listener = new HttpListener();
    private readonly BlockingCollection<JObject> uploads = new BlockingCollection<JObject>();

    public TestWebApplication()
    {
      listener.Prefixes.Add(Address);
      listener.Start();
      Task.Run(() =>
      {
        while (listener.IsListening)
        {
          HttpListenerContext context = listener.GetContext();
          JObject upload = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
          uploads.Add(upload);
          BeforeAnswer(upload);
          context.Response.Close();
        }
      });
    }

    public JObject Next()
    {
      JObject upload;
      Assert.True(uploads.TryTake(out upload, 20000), "no upload came");
      return upload;
    }

    public static Image Page(JObject upload)
    {
      return Image.FromStream(new MemoryStream(Convert.FromBase64String((string)upload["Image"])));
    }

    public void Dispose()
    {
      listener.Close();
    }
  }
}
