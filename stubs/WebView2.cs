// Stand-in for the browser engine (Microsoft.Web.WebView2), which needs Windows and the Edge
// WebView2 runtime. It renders nothing: a page is fetched with a plain HTTP/1.0 GET and its
// body is shown as text. Only the types and members that LorveRo uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Syroot.Windows.IO;

namespace Microsoft.Web.WebView2.Core
{
    public class WebView2RuntimeNotFoundException : Exception
    {
    }

    public class CoreWebView2EnvironmentOptions
    {
        /// <summary>
        /// Only the browser arguments are kept here; the language, target version and single
        /// sign-on arguments are dropped, whereas the real options object exposes each of them as a
        /// property.
        /// </summary>
        public CoreWebView2EnvironmentOptions(string additionalBrowserArguments, string language, string targetCompatibleBrowserVersion, bool allowSingleSignOnUsingOSPrimaryAccount)
        {
            AdditionalBrowserArguments = additionalBrowserArguments;
        }

        public string AdditionalBrowserArguments { get; set; }
    }

    public class CoreWebView2Environment
    {
        public string BrowserVersionString { get; private set; }
        public string UserDataFolder { get; private set; }

        public static string GetAvailableBrowserVersionString()
        {
            // Reports the version of this stub's own assembly and never throws
            // WebView2RuntimeNotFoundException, unlike the real call, which gives the installed
            // Edge WebView2 runtime version or throws when there is none.
            return typeof(CoreWebView2Environment).Assembly.GetName().Version.ToString();
        }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder, CoreWebView2EnvironmentOptions options)
        {
            Directory.CreateDirectory(userDataFolder);
            return Task.FromResult(new CoreWebView2Environment { BrowserVersionString = GetAvailableBrowserVersionString(), UserDataFolder = userDataFolder });
        }
    }

    public enum CoreWebView2PdfToolbarItems
    {
        None = 0
    }

    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public CoreWebView2PdfToolbarItems HiddenPdfToolbarItems { get; set; }
        public bool IsZoomControlEnabled { get; set; } = true;
        public bool IsStatusBarEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public string Uri { get; internal set; }
    }

    public class CoreWebView2SourceChangedEventArgs : EventArgs
    {
    }

    public class CoreWebView2ClientCertificate
    {
        internal X509Certificate2 Certificado;

        public string ToPemEncoding()
        {
            return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(Certificado.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
        }
    }

    public class CoreWebView2ClientCertificateRequestedEventArgs : EventArgs
    {
        public IReadOnlyList<CoreWebView2ClientCertificate> MutuallyTrustedCertificates { get; internal set; }
        public CoreWebView2ClientCertificate SelectedCertificate { get; set; }
        public bool Handled { get; set; }
    }

    public class CoreWebView2Deferral : IDisposable
    {
        internal Action Continuar;

        public void Complete()
        {
            Action continuar = Continuar;
            Continuar = null;
            continuar?.Invoke();
        }

        public void Dispose()
        {
            Complete();
        }
    }

    public class CoreWebView2DownloadStartingEventArgs : EventArgs
    {
        public string ResultFilePath { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
        internal Action Continuar;
        internal bool Aplazada;

        public CoreWebView2Deferral GetDeferral()
        {
            Aplazada = true;
            return new CoreWebView2Deferral { Continuar = Continuar };
        }
    }

    public class CoreWebView2
    {
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public CoreWebView2Environment Environment { get; internal set; }

        // The stand-in has no browser process of its own.
        public uint BrowserProcessId
        {
            get { return 0; }
        }

        public event EventHandler<CoreWebView2ClientCertificateRequestedEventArgs> ClientCertificateRequested;

        // The server asks for a client certificate: the valid ones of the user's store "My" whose
        // issuer the server accepts (all where it names none) are offered to the handlers.
        internal X509Certificate SeleccionarCertificado(object sender, string host, X509CertificateCollection locales, X509Certificate remoto, string[] emisores)
        {
            X509Store almacen = new X509Store(StoreLocation.CurrentUser);
            almacen.Open(OpenFlags.ReadOnly);
            List<CoreWebView2ClientCertificate> confiables = new List<CoreWebView2ClientCertificate>();
            foreach (X509Certificate2 certificado in almacen.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false))
            {
                if (emisores.Length == 0 || emisores.Contains(certificado.Issuer))
                {
                    confiables.Add(new CoreWebView2ClientCertificate { Certificado = certificado });
                }
            }
            almacen.Close();
            CoreWebView2ClientCertificateRequestedEventArgs args = new CoreWebView2ClientCertificateRequestedEventArgs { MutuallyTrustedCertificates = confiables };
            ClientCertificateRequested?.Invoke(this, args);
            // When no handler sets Handled, no certificate is sent and no selection dialog
            // appears, unlike the real control, which then shows its default client certificate
            // dialog.
            return args.Handled && args.SelectedCertificate != null ? args.SelectedCertificate.Certificado : null;
        }

        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;

        // The download goes on once the handlers are done, or once their deferral is completed.
        internal void Descargar(string ruta, byte[] cuerpo)
        {
            CoreWebView2DownloadStartingEventArgs args = new CoreWebView2DownloadStartingEventArgs { ResultFilePath = ruta };
            args.Continuar = () =>
            {
                if (!args.Cancel)
                {
                    File.WriteAllBytes(args.ResultFilePath, cuerpo);
                    Descargas.Items.Add(args.ResultFilePath);
                }
            };
            // Handled is never read here, and a download never opens the list by itself, whereas
            // the real control shows its download flyout unless a handler sets Handled.
            DownloadStarting?.Invoke(this, args);
            if (!args.Aplazada)
            {
                args.Continuar();
            }
        }

        internal ListBox Descargas;

        public bool IsDefaultDownloadDialogOpen { get; private set; }

        public void OpenDefaultDownloadDialog()
        {
            IsDefaultDownloadDialogOpen = Descargas.Visible = true;
        }

        public void CloseDefaultDownloadDialog()
        {
            IsDefaultDownloadDialogOpen = Descargas.Visible = false;
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private readonly TextBox pagina = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly ListBox descargas = new ListBox { Dock = DockStyle.Right, Width = 400, Visible = false };
        private readonly List<Uri> historial = new List<Uri>();
        private int posicion = -1;

        public WebView2()
        {
            Controls.Add(pagina);
            Controls.Add(descargas);
            pagina.KeyDown += (s, e) => OnKeyDown(e);
            descargas.KeyDown += (s, e) => OnKeyDown(e);
        }

        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        /// <summary>
        /// Only stored; it changes nothing on screen, unlike the real property.
        /// </summary>
        public double ZoomFactor { get; set; }
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Color DefaultBackgroundColor
        {
            get { return pagina.BackColor; }
            set { pagina.BackColor = value; }
        }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2SourceChangedEventArgs> SourceChanged;

        public Uri Source
        {
            get { return posicion < 0 ? null : historial[posicion]; }
            set
            {
                Navegar(value, () =>
                {
                    historial.RemoveRange(posicion + 1, historial.Count - posicion - 1);
                    historial.Add(value);
                    posicion++;
                });
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                // An environment passed as null stays null in this stub, whereas the real control
                // creates a default environment in that case.
                CoreWebView2 = new CoreWebView2 { Environment = environment, Descargas = descargas };
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            }
            return Task.FromResult(true);
        }

        public void GoBack()
        {
            if (posicion > 0)
            {
                Navegar(historial[posicion - 1], () => posicion--);
            }
        }

        public void GoForward()
        {
            if (posicion < historial.Count - 1)
            {
                Navegar(historial[posicion + 1], () => posicion++);
            }
        }

        public void Reload()
        {
            if (posicion >= 0)
            {
                Navegar(historial[posicion], () => { });
            }
        }

        // A page is shown and moves the history; a download leaves both as they were.
        private void Navegar(Uri uri, Action mover_historial)
        {
            // Navigation here runs synchronously on the calling thread, so the Source setter,
            // GoBack, GoForward and Reload return only after the fetch ends, unlike the real
            // control, which navigates asynchronously.
            NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs { Uri = uri.AbsoluteUri });
            try
            {
                string cabeceras;
                byte[] cuerpo = Cargar(uri, out cabeceras);
                string tipo = Regex.Match(cabeceras, @"^Content-Type:\s*([^;\r\n]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase).Groups[1].Value.Trim();
                if (Regex.IsMatch(cabeceras, @"^Content-Disposition:\s*attachment", RegexOptions.Multiline | RegexOptions.IgnoreCase)
                    || !Regex.IsMatch(tipo, @"^(|text/.*|image/.*|.*[/+](xml|json)|application/(pdf|javascript))$", RegexOptions.IgnoreCase))
                {
                    Match nombre = Regex.Match(cabeceras, "filename=\"?([^\";\r\n]+)", RegexOptions.IgnoreCase);
                    CoreWebView2.Descargar(Path.Combine(KnownFolders.Downloads.Path, Path.GetFileName(nombre.Success ? nombre.Groups[1].Value : uri.LocalPath)), cuerpo);
                    return;
                }
                pagina.Text = Encoding.UTF8.GetString(cuerpo);
            }
            catch (Exception ex)
            {
                pagina.Text = ex.Message;
            }
            mover_historial();
            SourceChanged?.Invoke(this, new CoreWebView2SourceChangedEventArgs());
        }

        // Plain HTTP/1.0 GET; for https any server certificate is accepted.
        private byte[] Cargar(Uri uri, out string cabeceras)
        {
            using (TcpClient cliente = new TcpClient(uri.Host, uri.Port))
            {
                Stream flujo = cliente.GetStream();
                if (uri.Scheme == Uri.UriSchemeHttps)
                {
                    SslStream ssl = new SslStream(flujo, false, (s, certificado, cadena, errores) => true, CoreWebView2.SeleccionarCertificado);
                    ssl.AuthenticateAsClient(uri.Host);
                    flujo = ssl;
                }
                byte[] peticion = Encoding.ASCII.GetBytes("GET " + uri.PathAndQuery + " HTTP/1.0\r\nHost: " + uri.Authority + "\r\n\r\n");
                flujo.Write(peticion, 0, peticion.Length);
                MemoryStream respuesta = new MemoryStream();
                flujo.CopyTo(respuesta);
                byte[] datos = respuesta.ToArray();
                cabeceras = Encoding.ASCII.GetString(datos);
                int fin_cabeceras = cabeceras.IndexOf("\r\n\r\n");
                cabeceras = fin_cabeceras < 0 ? cabeceras : cabeceras.Substring(0, fin_cabeceras);
                byte[] cuerpo = new byte[fin_cabeceras < 0 ? 0 : datos.Length - fin_cabeceras - 4];
                Array.Copy(datos, datos.Length - cuerpo.Length, cuerpo, 0, cuerpo.Length);
                return cuerpo;
            }
        }
    }
}
