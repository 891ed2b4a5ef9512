/*
 * Runs a maximized browser window that signs in to web portals with a client certificate given at
 * launch. The constructor downloads a PFX file, loads it with its password and installs it in the
 * current user's store if no time-valid copy is there. It stores the serial number, name and an
 * "already installed" flag in static Program fields. InitAsync makes sure the WebView2 runtime
 * exists, opens the browser in a new per-run profile folder and hooks certificate requests so the
 * stored serial is picked without a prompt. On a user close the certificate is removed only if
 * this run installed it; then the browser is disposed and its profile folder deleted. Toolbar
 * pictures, the URL box, a Favoritos menu and a window-menu entry drive navigation and the
 * downloads list.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using AutoUpdaterDotNET;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Syroot.Windows.IO;
using System.Security.Cryptography;

namespace LorveRo
{
    public partial class LorveRo : Form
    {
        #region "Capturar click botón derecho del ratón menú del programa"
        /// <summary>
        /// Win32 values: WM_SYSCOMMAND is the message sent when a window-menu command is chosen,
        /// and the MF_ flags pick a text entry or a separator for AppendMenu.
        /// </summary>
        const int WM_SYSCOMMAND = 0x0112;
        const int MF_STRING = 0x0;
        const int MF_SEPARATOR = 0x800;
        /// <summary>
        /// Command id of the added window-menu entry; WndProc matches it against WParam, so it has
        /// to differ from the built-in system command ids that arrive in the same message.
        /// </summary>
        int SYSMENU_DESCARGAS = 1;

        /// <summary>
        /// With bRevert false this returns the handle of the window menu so it can be edited in
        /// place.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool InsertMenu(IntPtr hMenu, int uPosition, int uFlags, int uIDNewItem, string lpNewItem);

        /// <summary>
        /// The window menu only exists once the native handle does, so the entries are appended
        /// here after base.OnHandleCreated: first a separator, then the Descargas entry carrying id
        /// SYSMENU_DESCARGAS.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            IntPtr hMenu = GetSystemMenu(Handle, false);
            AppendMenu(hMenu, MF_SEPARATOR, 0, string.Empty);
            AppendMenu(hMenu, MF_STRING, SYSMENU_DESCARGAS, "&Descargas (Ctrl+J)");
        }

        /// <summary>
        /// Default processing runs first so every normal system command still works. The added
        /// entry then toggles the WebView2 downloads list; this relies on CoreWebView2 already
        /// being initialized.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_SYSCOMMAND && (int)m.WParam == SYSMENU_DESCARGAS)
            {
                if (webView21.CoreWebView2.IsDefaultDownloadDialogOpen == false)
                {
                    webView21.CoreWebView2.OpenDefaultDownloadDialog();
                }
                else
                {
                    webView21.CoreWebView2.CloseDefaultDownloadDialog();
                }
            }
        }

        #endregion

        /// <summary>
        /// True while WebView_ClientCertificateRequested is attached;
        /// EnableCustomClientCertificateSelection flips it on each call.
        /// </summary>
        bool _isCustomClientCertificateSelection = false;

        /// <summary>
        /// Setup order matters: the certificate is installed and its data stored in Program before
        /// any UI exists. The code-built menu is added before InitializeComponent, and InitAsync
        /// starts only after webView21 has been created.
        /// </summary>
        public LorveRo(string admin_id, string file, string pass_file, string url, string cn)
        {
            Application.ApplicationExit += new EventHandler(this.OnApplicationExit);

            Console.WriteLine(admin_id + " " + file + " " + url + " " + cn);

            Program.UrlGet = url;
            Program.file = file;

            // The file name is appended directly to this base, so the base needs a trailing slash:
            // base ".../tmp_cer/" plus file "a.pfx" gives ".../tmp_cer/a.pfx".
            string ruta_cer = Environment.GetEnvironmentVariable("LORVERO_RUTA_CER") ?? @"https://certificates.example/tmp_cer/";

            // An admin_id containing "tmp_cer" is not copied, so Program.admin_id keeps whatever
            // value it had before.
            bool ruta_existe = admin_id.Contains("tmp_cer");

            if (ruta_existe == false)
            {
                Program.admin_id = admin_id;
            }

            Console.WriteLine("ADMIN_ID: " + Program.admin_id);

            // The returned array holds, in order, the serial number, "si" or "no" for whether a
            // time-valid copy was already installed, and the certificate's DNS or common name.
            var returnvalue = InstalarCertificado(ruta_cer, file, pass_file);

            Program.SerialNumberGet = returnvalue[0];
            Program.existe_certificado = returnvalue[1];
            Program.cn = returnvalue[2];

            // This local Favoritos menu hides the designer field of the same name. Each item's
            // handler sets webView21.Source to a fixed portal address.
            MenuStrip myMenu = new MenuStrip();
            ToolStripMenuItem Favoritos = new ToolStripMenuItem("&Favoritos");

            ToolStripMenuItem Dehu = new ToolStripMenuItem("DEHú (Notificaciones)", null, new System.EventHandler(this.favoritoDehu_Click));
            Favoritos.DropDownItems.Add(Dehu);

            ToolStripMenuItem HaciendaNot = new ToolStripMenuItem("Agencia Tributaria (Notificaciones)", null, new System.EventHandler(this.favoritoHaciendaNot_Click));
            Favoritos.DropDownItems.Add(HaciendaNot);

            ToolStripMenuItem SSNot = new ToolStripMenuItem("Seguridad Social (Notificaciones)", null, new System.EventHandler(this.favoritoSSNot_Click));
            Favoritos.DropDownItems.Add(SSNot);

            ToolStripMenuItem SS = new ToolStripMenuItem("Seguridad Social", null, new System.EventHandler(this.favoritoSS_Click));
            Favoritos.DropDownItems.Add(SS);

            ToolStripMenuItem Hacienda = new ToolStripMenuItem("Agencia Tributaria", null, new System.EventHandler(this.favoritoHacienda_Click));
            Favoritos.DropDownItems.Add(Hacienda);

            ToolStripMenuItem CarpetaC = new ToolStripMenuItem("Carpeta Ciudadana", null, new System.EventHandler(this.favoritoCC_Click));
            Favoritos.DropDownItems.Add(CarpetaC);

            ToolStripMenuItem Registro = new ToolStripMenuItem("Registro Electrónico", null, new System.EventHandler(this.favoritoRegistro_Click));
            Favoritos.DropDownItems.Add(Registro);

            ToolStripMenuItem Dgt = new ToolStripMenuItem("DGT", null, new System.EventHandler(this.favoritoDgt_Click));
            Favoritos.DropDownItems.Add(Dgt);

            myMenu.Items.Add(Favoritos);
            this.Controls.Add(myMenu);

            InitializeComponent();
            InitAsync();
        }

        /// <summary>
        /// Runs without being awaited by the constructor, so the window can show before the browser
        /// is ready. A null version string means no runtime was found, because the catch leaves the
        /// variable unset. In that case the bundled installer runs with /install, the code waits
        /// for it and checks again, and it exits if the runtime is still missing.
        /// </summary>
        private async void InitAsync()
        {
            string WebView2_Runtime_version_instalada = null;

            try
            {

                WebView2_Runtime_version_instalada = CoreWebView2Environment.GetAvailableBrowserVersionString();

            }
            catch (WebView2RuntimeNotFoundException)
            {
            }

            if (WebView2_Runtime_version_instalada == null)
            {
                Process.Start(Application.StartupPath + @"\MicrosoftEdgeWebview2Setup.exe", " /install").WaitForExit();

                try
                {

                    WebView2_Runtime_version_instalada = CoreWebView2Environment.GetAvailableBrowserVersionString();

                }
                catch (WebView2RuntimeNotFoundException)
                {
                }

                if (WebView2_Runtime_version_instalada == null)
                {
                    MessageBox.Show("WebView2 no instalado en este Pc, no se puede iniciar BoxFirma.");
                    Application.Exit();
                    return;
                }


            }

            Console.WriteLine("WebView2 Runtime está ya instalado en este equipo con la versión: " + WebView2_Runtime_version_instalada);

            
            #region "Crear profiles_temp"
            
            // A new GUID folder under profiles_temp gives each run its own cookies and cache, and
            // lets FormClosed delete the whole profile afterwards.
            string folder21 = System.Guid.NewGuid().ToString();
            Program.userDataFolder1 = System.IO.Path.Combine(Application.StartupPath + "\\profiles_temp\\", folder21);
            
            #endregion

            string webView2_exe = null;
            // The null arguments leave browser arguments, language and target version at their
            // defaults, and false turns off single sign-on with the OS account.
            // "--no-proxy-server" makes the browser connect directly instead of through a proxy.
            var options = new CoreWebView2EnvironmentOptions(null, null, null, false);
            options.AdditionalBrowserArguments = "--no-proxy-server";

            // A null browser folder makes WebView2 use the installed runtime found above.
            var env = await CoreWebView2Environment.CreateAsync(webView2_exe, Program.userDataFolder1, options);

            try
            {
                // Binding the control to this environment also raises
                // CoreWebView2InitializationCompleted, where downloads and settings are
                // configured; any failure ends the application.
                await webView21.EnsureCoreWebView2Async(env);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                
                // No running WebView2 runtime was found.
                Application.Exit();
                return;
            }

            Console.WriteLine("userDataFolder1: " + Program.userDataFolder1);
            Program.WebView2_Runtime_version = webView21.CoreWebView2.Environment.BrowserVersionString;
            Console.WriteLine("WebView2 Runtime version que se vá a instalar: " + Program.WebView2_Runtime_version);

            // Called once after initialization, so the flag goes from false to true and the
            // certificate handler gets attached.
            EnableCustomClientCertificateSelection();
        }

        /// <summary>
        /// Each call toggles the subscription: the first attaches the handler, a second would
        /// detach it, and _isCustomClientCertificateSelection records which state applies.
        /// </summary>
        private void EnableCustomClientCertificateSelection()
        {

            try
            {

                if (_isCustomClientCertificateSelection == false)
                {
                    // Set handler for ClientCertificateRequested event
                    webView21.CoreWebView2.ClientCertificateRequested += WebView_ClientCertificateRequested;
                }
                else
                {
                    webView21.CoreWebView2.ClientCertificateRequested -= WebView_ClientCertificateRequested;
                }
                _isCustomClientCertificateSelection = !_isCustomClientCertificateSelection;
            }
            catch (NotImplementedException exception)
            {
                MessageBox.Show(this, "Custom client certificate selection Failed: " + exception.Message, "Custom client certificate selection");
            }

        }

        /// <summary>
        /// Finds the offered certificate whose serial equals Program.SerialNumberGet, selects it
        /// and sets Handled, so no picker appears. If none matches, Handled stays false and
        /// WebView2 shows its own selection dialog. If nothing is offered at all, Handled is true
        /// with no selection, so the request goes on without a certificate.
        /// </summary>
        private void WebView_ClientCertificateRequested(object sender, CoreWebView2ClientCertificateRequestedEventArgs e)
        {
            IReadOnlyList<CoreWebView2ClientCertificate> mutuallyTrustedCertificates = e.MutuallyTrustedCertificates;

            if (mutuallyTrustedCertificates.Count() > 0)
            {

                string si_no = "no";

                for (int i = 0; i < mutuallyTrustedCertificates.Count(); i++)
                {

                    var cert = mutuallyTrustedCertificates[i];

                    string pem = cert.ToPemEncoding();

                    // The PEM text becomes bare base64: whitespace goes first, then each
                    // dash-wrapped run. For example, "-----BEGIN
                    // CERTIFICATE-----\nMIIB...\n-----END CERTIFICATE-----" becomes
                    // "-----BEGINCERTIFICATE-----MIIB...-----ENDCERTIFICATE-----" and then
                    // "MIIB...". Base64 has no dashes, so the body survives.
                    string content = Regex.Replace(Regex.Replace(pem, @"\s+", String.Empty), @"-+[^-]+-+", String.Empty);

                    byte[] raw = Convert.FromBase64String(content);

                    X509Certificate2 cert2 = new X509Certificate2(raw);

                    var Sn = cert2.SerialNumber;

                    Console.WriteLine("");

                    // Both serials come from X509Certificate2.SerialNumber, so they use the same
                    // hex format and a plain string compare works.
                    if (Sn == Program.SerialNumberGet)
                    {
                        si_no = "si";

                        e.SelectedCertificate = mutuallyTrustedCertificates[i];
                        e.Handled = true;
                        break;
                    }
                }

                if (si_no == "no")
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Download, password or parse errors are not caught here and pass up to the constructor.
        /// The local PFX copy is deleted only after the store check and any install have finished.
        /// </summary>
        public string[] InstalarCertificado(string ruta_file, string file, string pass_file)
        {
            string carpeta_pfx = (@"C:\Alsanex\\" + @"_Certificados_pfx\\");

            if (!System.IO.Directory.Exists(carpeta_pfx))
            {
                System.IO.Directory.CreateDirectory(carpeta_pfx);
            }

            string cert_existe = "no";

            // Downloads to the fixed folder under the same file name, overwriting any earlier
            // copy.
            WebClient client = new WebClient();
            // Download the file
            client.DownloadFile(ruta_file + file, @"C:\Alsanex\\" + @"_Certificados_pfx\\" + file);

            X509Certificate2 Certificado = new X509Certificate2(@"C:\Alsanex\\" + @"_Certificados_pfx\\" + file, pass_file);
            String SN_Certificado = Certificado.SerialNumber;

            // DnsName gives the certificate's DNS name, falling back to the subject common name;
            // it is shown in the window title as Program.cn.
            String Razon_Social = Certificado.GetNameInfo(X509NameType.DnsName, false);

            //Obtenemos los certificados con Sn Serial
            X509CertificateCollection certificados_Sn = null;
            // Without a store name this is the CurrentUser personal store, opened read-only just
            // to list its certificates.
            X509Store Almacen = new X509Store(StoreLocation.CurrentUser);
            Almacen.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection certCollection = Almacen.Certificates;

            //Obtenemos los certificados válidos
            X509Certificate2Collection certVerVigencia = certCollection.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
            Almacen.Close();

            try
            {
                // Find returns an empty collection when nothing matches, so indexing [0] throws
                // and lands in the catch. That exception is what marks the certificate as absent
                // and triggers the install.
                certificados_Sn = certVerVigencia.Find(X509FindType.FindBySerialNumber, SN_Certificado, false);

                String Sn_encontrado = certificados_Sn[0].GetSerialNumberString();


                cert_existe = "si";
            }
            catch (Exception)
            {
                // The PFX is loaded again with PersistKeySet so the private key stays stored after
                // this object is gone, which the browser needs for client authentication.
                X509Certificate2 cert_nuevo = new X509Certificate2(@"C:\Alsanex\\" + @"_Certificados_pfx\\" + file, pass_file, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                X509Store storeCU = new X509Store(StoreLocation.CurrentUser);
                storeCU.Open(OpenFlags.ReadWrite);
                storeCU.Add(cert_nuevo);
                storeCU.Close();
            }

            File.Delete(@"C:\Alsanex\\" + @"_Certificados_pfx\\" + file);

            string[] returnvalue = new string[3] { "no", "", "" };

            returnvalue[0] = SN_Certificado;
            returnvalue[1] = cert_existe;
            returnvalue[2] = Razon_Social;

            return returnvalue;
        }

        /// <summary>
        /// Removes the first time-valid certificate with this serial from the CurrentUser personal
        /// store. An empty search makes findResults[0] throw, and the catch closes the store and
        /// returns the "no está instalado" message. The caller ignores the returned text.
        /// </summary>
        public string BorrarCertificadoSerialNumber(string sn)
        {
            //OPEN STORE
            X509Store X509Store1 = new X509Store(StoreLocation.CurrentUser);
            X509Store1.Open(OpenFlags.ReadWrite | OpenFlags.MaxAllowed | OpenFlags.IncludeArchived);

            //obtenemos los certificado
            X509Certificate2Collection certMyStore = X509Store1.Certificates;
            X509Certificate2Collection certValidos = certMyStore.Find(X509FindType.FindByTimeValid, DateTime.Now, false);

            try
            {
                X509Certificate2Collection findResults = certValidos.Find(X509FindType.FindBySerialNumber, sn, false);
                X509Store1.Remove(findResults[0]);
                X509Store1.Close();

                return "Certificado con Sn: " + sn + " se ha desinstalado de este equipo.";
            }
            catch
            {
                X509Store1.Close();

                return "Certificado con Sn: " + sn + " no está instalado en este equipo";
            }
        }

        /// <summary>
        /// Runs after the browser core is created. It routes downloads through the save dialog and
        /// turns off the page context menu, zoom control, status bar and DevTools; None leaves
        /// every PDF toolbar item visible.
        /// </summary>
        private void webView21_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            webView21.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;

            webView21.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            webView21.CoreWebView2.Settings.HiddenPdfToolbarItems = CoreWebView2PdfToolbarItems.None;
            webView21.CoreWebView2.Settings.IsZoomControlEnabled = false;
            webView21.CoreWebView2.Settings.IsStatusBarEnabled = false;
            webView21.CoreWebView2.Settings.AreDevToolsEnabled = false;
        }

        private void CoreWebView2_DownloadStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2DownloadStartingEventArgs args)
        {

            // The deferral holds the download until it is disposed, and Post runs the modal save
            // dialog after this handler has returned. The using block then disposes the deferral,
            // which lets WebView2 continue with whatever args now hold.
            CoreWebView2Deferral deferral = args.GetDeferral();

            SynchronizationContext.Current.Post(_ =>
            {
                using (deferral)
                {

                    string downloadPath = KnownFolders.Downloads.Path;

                    //Para mostrar ventana de guardar
                    SaveFileDialog sfd = new SaveFileDialog()
                    {
                        Filter = "All files (*.*)|*.*",
                        FilterIndex = 2,
                        RestoreDirectory = true,
                        InitialDirectory = downloadPath
                    };

                    //filename tendrá por defecto el filename del archivo a descargar.
                    string filename = System.IO.Path.GetFileName(args.ResultFilePath);

                    sfd.FileName = filename;


                    string name_file = "";
                    string path_file = "";

                    // The dialog opens in the user's Downloads folder with the file's own name
                    // filled in.
                    DialogResult result = sfd.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // Abrimos el flujo para guardar un archivo
                        try
                        {
                            Stream myStream;
                            // Opening the file creates or truncates it and shows that it can be
                            // written. The handle is closed right away, and ResultFilePath tells
                            // WebView2 to write the download there.
                            if ((myStream = sfd.OpenFile()) != null)
                            {

                                name_file = System.IO.Path.GetFileName(sfd.FileName);
                                path_file = System.IO.Path.GetFullPath(sfd.FileName);

                                args.ResultFilePath = path_file;
                                myStream.Close();
                            }
                        }
                        catch
                        {
                            MessageBox.Show("No se puede realizar la descarga, el fichero " + sfd.FileName + " ya ha sido descargado anteriormente y está siendo bloqueado por otro programa, cierre el programa que está utilizando este fichero o guárdelo con otro nombre, e intente de nuevo la descarga.");
                            args.Cancel = true;
                        }

                    }
                    else
                    {
                        // If the user cancels the dialog, the download is cancelled, and Handled
                        // keeps WebView2 from showing its own download UI.
                        args.Cancel = true;
                        args.Handled = true;
                    }
                }

            }, null);

        }

        /// <summary>
        /// Without a connection the process exits at once. Otherwise AutoUpdater compares
        /// Program.version with the update feed and offers no skip or remind-later choice. The
        /// browser opens the start URL, which has to be absolute or the Uri constructor throws.
        /// </summary>
        private void LorveRo_Load(object sender, EventArgs e)
        {

            if (Program.internet)
            {

                AutoUpdater.InstalledVersion = new Version(Program.version);
                AutoUpdater.ShowSkipButton = false;
                AutoUpdater.ShowRemindLaterButton = false;
                AutoUpdater.ClearAppDirectory = true;

                AutoUpdater.Start(Environment.GetEnvironmentVariable("LORVERO_UPDATE_XML") ?? "https://updates.example/net/update.xml");

                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(pictureBoxGoogle, "Ir a Google");
                toolTip.SetToolTip(pictureBoxHome, "Ir a página Inicio");
                toolTip.SetToolTip(pictureBoxNext, "Ir a página siguiente");
                toolTip.SetToolTip(pictureBoxBack, "Ir a página anterior");
                toolTip.SetToolTip(pictureBoxRefresh, "Recargar página");

                webView21.Source = new Uri(Program.UrlGet, UriKind.Absolute);

            }
            else
            {
                MessageBox.Show("No dispone de acceso a internet, por favor compruebe su conexión e inténtelo de nuevo.");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Only a close by the user asks for confirmation; other close reasons skip both the prompt
        /// and the certificate removal. A "no" in existe_certificado means this run installed the
        /// certificate, so only then is it removed; a copy that was there before stays.
        /// </summary>
        private void LorveRo_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                DialogResult result = MessageBox.Show("¿Está seguro de salir?", "Cerrar LorveRo", MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {


                    if (Program.existe_certificado == "no")
                    {
                        BorrarCertificadoSerialNumber(Program.SerialNumberGet);
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// The browser process id and profile folder are read before Dispose, because CoreWebView2
        /// can't be used afterwards. The profile files stay locked while the browser process lives,
        /// so the folder is deleted only after that process has gone or the wait has run out. Any
        /// failure still ends the application.
        /// </summary>
        private void LorveRo_FormClosed(object sender, FormClosedEventArgs e)
        {

            try
            {
                uint browserPid = webView21.CoreWebView2.BrowserProcessId;
                String userDataFolder = webView21.CoreWebView2.Environment.UserDataFolder;

                int timeout = 10;

                this.Cursor = Cursors.WaitCursor;
                this.webView21.Dispose();

                try
                {
                    // GetProcessById throws once the process has exited, and that exception is
                    // what normally ends this loop. Otherwise timeout starts at 10 and grows by 10
                    // per 10 ms sleep, so the wait is capped at about 1499 passes, roughly 15
                    // seconds.
                    while ((Process.GetProcessById(Convert.ToInt32(browserPid)) != null) && (timeout < 15000))
                    {
                        Thread.Sleep(10);
                        timeout = timeout + 10;
                    }
                }
                catch
                {
                    //no existe el proceso...borramos directorio profiles
                }

                Directory.Delete(userDataFolder, true);
                Application.Exit();

            }
            catch
            {
                Application.Exit();
            }

        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            Console.WriteLine("ESTAMOS FUERA");
        }

        /// <summary>
        /// At every navigation the main form, looked up by its Name "LorveRo", is focused and
        /// maximized. Its title shows the app version, runtime version and certificate name, and
        /// the URL box shows the target address, so the box follows link clicks too.
        /// </summary>
        private void webView21_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            String uri = string.Format("{0}", e.Uri);

            LorveRo frmprincipal = Application.OpenForms["LorveRo"] as LorveRo;


            if (frmprincipal != null)
            {
                frmprincipal.Focus();
                frmprincipal.WindowState = FormWindowState.Maximized;
                frmprincipal.Text = "LorveRo(" + Program.version + "). Runtime(" + Program.WebView2_Runtime_version + ")                                                           Certificado: " + Program.cn;
                frmprincipal.textBoxUrl.Text = uri;
            }

            
        }

        private void webView21_KeyDown(object sender, KeyEventArgs e)
        {
            // The test is for exactly Ctrl, so Ctrl+Shift+J does not toggle the downloads list.
            if (ModifierKeys == Keys.Control)
            {
                if (e.KeyCode == Keys.J)
                {
                    Console.WriteLine("ctrl+j");
                    if (webView21.CoreWebView2.IsDefaultDownloadDialogOpen == false)
                    {
                        webView21.CoreWebView2.OpenDefaultDownloadDialog();
                    }
                    else
                    {
                        webView21.CoreWebView2.CloseDefaultDownloadDialog();
                    }
                }
            }
        }

        private void webView21_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {


        }

        private void pictureBoxRefresh_Click(object sender, EventArgs e)
        {
            webView21.Reload();
        }

        /// <summary>
        /// Goes back to the start URL given at launch.
        /// </summary>
        private void pictureBoxHome_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri(Program.UrlGet, UriKind.Absolute);
        }

        private void pictureBoxNext_Click(object sender, EventArgs e)
        {
            webView21.GoForward();
        }

        private void pictureBoxBack_Click(object sender, EventArgs e)
        {
            webView21.GoBack();
        }

        private void textBoxUrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    webView21.Source = new Uri(textBoxUrl.Text, UriKind.Absolute);
                }
                catch (Exception)
                {
                    MessageBox.Show("Intruduzca una URL válida.");
                }

            }
        }

       

        private void pictureBoxGoogle_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://google.es/", UriKind.Absolute);
        }

        /// <summary>
        /// Each favorito handler sets Source to one fixed portal address; Source needs an absolute
        /// Uri.
        /// </summary>
        private void favoritoDehu_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://dehu.redsara.es/notificaciones-pendientes/", UriKind.Absolute);
        }

        private void favoritoSSNot_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://w2.seg-social.es/ProsaInternet/OnlineAccess?ARQ.SPM.ACTION=LOGIN&ARQ.SPM.APPTYPE=SERVICE&ARQ.IDAPP=XV10U400", UriKind.Absolute);
        }

        private void favoritoHaciendaNot_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://www1.agenciatributaria.gob.es/wlpl/GNNO-JDIT/SvInteresadosQuery?VEZ=BUSCAR1/", UriKind.Absolute);
        }

        private void favoritoHacienda_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://sede.agenciatributaria.gob.es/", UriKind.Absolute);
        }

        private void favoritoCC_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://sede.administracion.gob.es/carpeta", UriKind.Absolute);
        }

        private void favoritoSS_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://sede.seg-social.gob.es/wps/portal/sede/sede/Inicio", UriKind.Absolute);
        }

        private void favoritoDgt_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://sede.dgt.gob.es/es/mi_dgt/index.shtml", UriKind.Absolute);
        }

        private void favoritoRegistro_Click(object sender, EventArgs e)
        {
            webView21.Source = new Uri("https://rec.redsara.es/registro/action/are/acceso.do", UriKind.Absolute);
        }
    }
}
