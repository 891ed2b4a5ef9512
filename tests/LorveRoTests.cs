/*
 * Drives the LorveRo window end to end under xUnit. Each test writes self-signed openssl
 * certificates and an update description into a fresh temp folder, serves that folder with a local
 * Python HTTP server, and exports its addresses in the LORVERO_RUTA_CER and LORVERO_UPDATE_XML
 * environment variables. Every test body runs inside EnUI on its own STA thread, where a 50 ms
 * timer records each modal dialog and clicks the button labelled with the current respuesta.
 * Controls are found by name and driven through reflection (OnKeyDown, OnClick, WndProc). Dispose
 * kills the servers, removes every store certificate whose issuer contains PRUEBA, and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

namespace LorveRo.Tests
{
    // Cada prueba abre LorveRo como lo abre Program.Main, contra un servidor local de certificados
    // y actualizaciones (python3 -m http.server), y responde a sus diálogos.
    public class LorveRoTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder, so parallel or leftover runs
        /// never share files.
        /// </summary>
        readonly string carpeta = Path.Combine(Path.GetTempPath(), "lorvero-" + Guid.NewGuid());
        readonly List<Process> servidores = new List<Process>();
        readonly string url;
        readonly X509Certificate2 certificado;
        /// <summary>
        /// Text of each modal dialog, in the order the timer saw them; several tests compare it
        /// exactly.
        /// </summary>
        readonly List<string> dialogos = new List<string>();
        /// <summary>
        /// Label of the button the dialog timer clicks. Starting at No means an update offer is
        /// declined and the exit question keeps the window open until Cerrar switches to Yes.
        /// </summary>
        string respuesta = "No";

        public LorveRoTests()
        {
            // tmp_cer holds the .key, .crt and .pfx files and net holds update.xml; both are
            // served under url because the server's root is carpeta.
            Directory.CreateDirectory(Path.Combine(carpeta, "tmp_cer"));
            Directory.CreateDirectory(Path.Combine(carpeta, "net"));
            // Makes sure a certificate store directory exists under the user's .config/.mono
            // folder before any X509Store is opened.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/.mono/certs/MY"));
            // The certificate is self-signed, so its issuer equals this subject, and the word
            // PRUEBA in it is what Dispose matches to remove it from the store.
            certificado = CrearCertificado("demo", "DEMO LORVERO PRUEBA");
            // Main never runs in the tests, so the values it would set are filled in here. Writing
            // the same version into update.xml makes the updater stop at its version check, which
            // is why the first test expects no dialog at all.
            Program.version = typeof(Program).Assembly.GetName().Version.ToString();
            Program.internet = true;
            DescripcionDeActualizacion(Program.version);

            url = Servir("python3", "-m http.server {0} --bind 127.0.0.1 --directory " + carpeta, "http");
            Environment.SetEnvironmentVariable("LORVERO_RUTA_CER", url + "tmp_cer/");
            Environment.SetEnvironmentVariable("LORVERO_UPDATE_XML", url + "net/update.xml");
        }

        public void Dispose()
        {
            servidores.ForEach(p => p.Kill());
            X509Store almacen = new X509Store(StoreLocation.CurrentUser);
            almacen.Open(OpenFlags.ReadWrite);
            // FindByIssuerName matches a substring, so both the demo and the otro certificates go,
            // whether a test or the window added them.
            almacen.RemoveRange(almacen.Certificates.Find(X509FindType.FindByIssuerName, "PRUEBA", false));
            almacen.Close();
            Directory.Delete(carpeta, true);
        }

        [Fact]
        public void Inicio_InstalaElCertificadoAbreLaDireccionYAlCerrarLoQuita()
        {
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                // The window installs the served demo certificate, records its serial number, and
                // reports "no" because it was not in the store beforehand; no demo.pfx may remain
                // in the working directory.
                Assert.Equal(certificado.SerialNumber, Program.SerialNumberGet);
                Assert.Equal("no", Program.existe_certificado);
                Assert.True(EnAlmacen());
                Assert.Empty(Directory.GetFiles(".", "*demo.pfx"));
                Assert.Empty(dialogos);
                Assert.Equal("LorveRo(1.0.0.0). Runtime(1.0.0.0)                                                           Certificado: DEMO LORVERO PRUEBA", ventana.Text);
                Assert.Equal(url, Control<TextBox>(ventana, "textBoxUrl").Text);
                Assert.Contains("Directory listing for /", Pagina(ventana));
                var ajustes = Control<WebView2>(ventana, "webView21").CoreWebView2.Settings;
                Assert.False(ajustes.AreDefaultContextMenusEnabled || ajustes.IsZoomControlEnabled || ajustes.IsStatusBarEnabled || ajustes.AreDevToolsEnabled);
                Assert.True(Directory.Exists(Program.userDataFolder1));

                Cerrar(ventana);
                // Cerrar answers Yes to the single exit question. After that the certificate the
                // window installed is gone from the store and its user data folder is deleted.
                Assert.Equal(new[] { "¿Está seguro de salir?" }, dialogos);
                Assert.True(ventana.IsDisposed);
                Assert.False(EnAlmacen());
                Assert.False(Directory.Exists(Program.userDataFolder1));
            });
        }

        [Fact]
        public void Cerrar_ConNoSigueAbierta_YConSiDejaElCertificadoQueYaEstaba()
        {
            X509Store almacen = new X509Store(StoreLocation.CurrentUser);
            almacen.Open(OpenFlags.ReadWrite);
            // The certificate is in the store before the window opens, so the window reports "si"
            // and must leave it in place on close.
            almacen.Add(certificado);
            almacen.Close();
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                Assert.Equal("si", Program.existe_certificado);
                // respuesta is still "No", so the exit question is declined and the form stays
                // undisposed until Cerrar answers Yes.
                ventana.Close();
                Assert.False(ventana.IsDisposed);
                Cerrar(ventana);
                Assert.True(ventana.IsDisposed);
                Assert.True(EnAlmacen());
            });
        }

        [Fact]
        public void Actualizacion_OfreceUnaVersionMayor()
        {
            // A higher version makes the updater offer an update. The dialog text names both
            // versions, the default "No" declines it, and the window still opens on url.
            DescripcionDeActualizacion("9.0.0.0");
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                Assert.Contains(dialogos, d => d.Contains("9.0.0.0") && d.Contains(Program.version));
                Assert.Equal(url, Control<TextBox>(ventana, "textBoxUrl").Text);
                Cerrar(ventana);
            });
        }

        [Fact]
        public void Navegacion_BarraDeDireccionBotonesYFavoritos()
        {
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                TextBox barra = Control<TextBox>(ventana, "textBoxUrl");
                // Builds the history [url, net/]; the invalid address afterwards only raises the
                // dialog and adds no entry.
                Ir(barra, url + "net/");
                Assert.Equal(url + "net/", barra.Text);
                Assert.Contains("update.xml", Pagina(ventana));

                Ir(barra, "esto no es una url");
                Assert.Equal(new[] { "Intruduzca una URL válida." }, dialogos);

                Pulsar(ventana, "pictureBoxBack");
                Assert.Equal(url, barra.Text);
                Assert.Contains("Directory listing for /", Pagina(ventana));
                Pulsar(ventana, "pictureBoxNext");
                Assert.Equal(url + "net/", barra.Text);
                // Home from net/ (position 1) drops the forward entry and appends url, giving
                // [url, net/, url] at position 2. Back then shows net/ and Next shows url again.
                Pulsar(ventana, "pictureBoxHome");
                Assert.Equal(url, barra.Text);
                Pulsar(ventana, "pictureBoxBack");
                Assert.Equal(url + "net/", barra.Text);
                Pulsar(ventana, "pictureBoxNext");
                Assert.Equal(url, barra.Text);
                // The Python server serves index.html instead of a directory listing once it
                // exists, so Reload must show the new text.
                File.WriteAllText(Path.Combine(carpeta, "index.html"), "recargada");
                Pulsar(ventana, "pictureBoxRefresh");
                Assert.Equal("recargada", Pagina(ventana));
                Pulsar(ventana, "pictureBoxGoogle");
                Assert.Equal("https://google.es/", barra.Text);

                var favoritos = (ToolStripMenuItem)ventana.Controls.OfType<MenuStrip>().Single().Items[0];
                Assert.Equal(8, favoritos.DropDownItems.Count);
                var direcciones = new HashSet<string>();
                foreach (ToolStripItem favorito in favoritos.DropDownItems)
                {
                    favorito.PerformClick();
                    Assert.StartsWith("https://", barra.Text);
                    direcciones.Add(barra.Text);
                }
                // Eight clicks giving eight distinct https addresses shows that every favourite
                // points somewhere different.
                Assert.Equal(8, direcciones.Count);
                Cerrar(ventana);
            });
        }

        [Fact]
        public void CertificadoDeCliente_SeEligePorNumeroDeSerieSoloSiElSitioLoPide()
        {
            // A second certificate in the store lets the test check that the window picks the demo
            // one and not merely the first one offered.
            X509Certificate2 otro = CrearCertificado("otro", "OTRO PRUEBA");
            X509Store almacen = new X509Store(StoreLocation.CurrentUser);
            almacen.Open(OpenFlags.ReadWrite);
            almacen.Add(otro);
            almacen.Close();
            File.WriteAllText(Path.Combine(carpeta, "confiables.pem"), File.ReadAllText(Path.Combine(carpeta, "tmp_cer", "demo.crt")) + File.ReadAllText(Path.Combine(carpeta, "tmp_cer", "otro.crt")));
            // Started with carpeta as working directory, so the relative tmp_cer paths resolve.
            // The first server asks for a client certificate; the second asks for none.
            string con_certificado = Servir("openssl", "s_server -accept 127.0.0.1:{0} -cert tmp_cer/otro.crt -key tmp_cer/otro.key -www -Verify 1 -CAfile confiables.pem", "https");
            string sin_certificado = Servir("openssl", "s_server -accept 127.0.0.1:{0} -cert tmp_cer/otro.crt -key tmp_cer/otro.key -www", "https");
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                var peticiones = new List<CoreWebView2ClientCertificateRequestedEventArgs>();
                Control<WebView2>(ventana, "webView21").CoreWebView2.ClientCertificateRequested += (s, e) => peticiones.Add(e);
                TextBox barra = Control<TextBox>(ventana, "textBoxUrl");

                Ir(barra, con_certificado);
                var peticion = peticiones.Single();
                Assert.Equal(2, peticion.MutuallyTrustedCertificates.Count);
                Assert.True(peticion.Handled);
                // Splitting the PEM text on '-' gives five empty pieces, then "BEGIN CERTIFICATE",
                // four more empty pieces, and then the Base64 body with its line breaks at index
                // 10; FromBase64String skips the whitespace.
                Assert.Equal(certificado.RawData, new X509Certificate2(Convert.FromBase64String(peticion.SelectedCertificate.ToPemEncoding().Split('-')[10])).RawData);

                Ir(barra, sin_certificado);
                // The server without -Verify never asks for a certificate, so no second request is
                // raised, and its -www status page is shown as text.
                Assert.Single(peticiones);
                Assert.Contains("s_server", Pagina(ventana));
                Cerrar(ventana);
            });
        }

        [Fact]
        public void Descargas_GuardarEnDescargasCancelarYLaListaDeDescargas()
        {
            // Naming the file after the unique temp folder keeps it from colliding with anything
            // already in the real Downloads folder.
            string nombre = Path.GetFileName(carpeta) + ".zip";
            File.WriteAllText(Path.Combine(carpeta, nombre), "contenido");
            string descargas = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            Directory.CreateDirectory(descargas);
            string destino = Path.Combine(descargas, nombre);
            EnUI(() =>
            {
                LorveRo ventana = Abrir();
                TextBox barra = Control<TextBox>(ventana, "textBoxUrl");
                WebView2 navegador = Control<WebView2>(ventana, "webView21");
                respuesta = "Cancel";
                Ir(barra, url + nombre);
                // Pumps pending messages so that any work the window posted while handling the
                // download runs before the checks.
                Application.DoEvents();
                Assert.Single(dialogos);
                Assert.False(File.Exists(destino));
                Assert.Contains("Directory listing for /", Pagina(ventana));

                respuesta = "Save";
                Ir(barra, url + nombre);
                Application.DoEvents();
                Assert.Equal("contenido", File.ReadAllText(destino));

                object[] descargas_menu = { Message.Create(ventana.Handle, 0x0112, (IntPtr)1, IntPtr.Zero) };
                MethodInfo wnd_proc = typeof(LorveRo).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                wnd_proc.Invoke(ventana, descargas_menu);
                Assert.True(navegador.CoreWebView2.IsDefaultDownloadDialogOpen);
                Assert.Equal(new[] { destino }, navegador.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                wnd_proc.Invoke(ventana, descargas_menu);
                Assert.False(navegador.CoreWebView2.IsDefaultDownloadDialogOpen);
                Cerrar(ventana);
            });
            // Runs only when the UI part passed, because EnUI throws otherwise.
            File.Delete(destino);
        }

        LorveRo Abrir()
        {
            // Built with five arguments, just as Main would build it; the fourth is the served
            // root address that the window opens.
            LorveRo ventana = new LorveRo("1", "demo.pfx", "demo", url, "DEMO LORVERO");
            ventana.Show();
            // Lets the form's load work finish, so the certificate, update and first page checks
            // can run as soon as Abrir returns.
            Application.DoEvents();
            return ventana;
        }

        void Cerrar(LorveRo ventana)
        {
            // Must be set before Close, because the exit question is modal and the timer answers
            // it while Close is still running.
            respuesta = "Yes";
            ventana.Close();
        }

        // Corre la prueba en un hilo de interfaz propio; un temporizador responde a cada diálogo modal.
        void EnUI(Action prueba)
        {
            Exception error = null;
            Thread hilo = new Thread(() =>
            {
                // A WinForms timer ticks on this thread's message loop, which keeps running inside
                // a modal dialog's own loop, so it can answer dialogs that block the test code.
                System.Windows.Forms.Timer temporizador = new System.Windows.Forms.Timer { Interval = 50 };
                temporizador.Tick += (s, e) =>
                {
                    Form dialogo = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (dialogo != null)
                    {
                        // Joins the values of every non-public instance string field of the dialog
                        // form; the tests compare the result with the dialog's message text.
                        dialogos.Add(string.Join("", dialogo.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(c => c.FieldType == typeof(string)).Select(c => c.GetValue(dialogo))));
                        // OrderBy puts false before true, so a button whose text equals respuesta
                        // comes first. With Yes and No and respuesta "No", the keys are true and
                        // false, and No is clicked; when no label matches, the first button is
                        // clicked.
                        dialogo.Controls.OfType<Button>().OrderBy(b => b.Text != respuesta).First().PerformClick();
                    }
                };
                temporizador.Start();
                try
                {
                    prueba();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                temporizador.Dispose();
            });
            // WinForms windows and dialogs need a single-threaded apartment, which the xUnit
            // worker thread does not guarantee.
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            hilo.Join();
            if (error != null)
            {
                // Failures are rethrown on the xUnit thread wrapped in a new exception, so the
                // original remains the inner exception.
                throw new Exception("Falló en la interfaz", error);
            }
        }

        X509Certificate2 CrearCertificado(string nombre, string cn)
        {
            string ruta = Path.Combine(carpeta, "tmp_cer", nombre);
            // Writes an unencrypted 2048-bit RSA key and a self-signed certificate valid for 30
            // days, with the given text as its subject CN.
            Ejecutar("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj \"/CN=" + cn + "\" -keyout " + ruta + ".key -out " + ruta + ".crt");
            // The .pfx uses the password demo, and -legacy makes OpenSSL 3 use the older PKCS#12
            // algorithms.
            Ejecutar("openssl", "pkcs12 -export -legacy -passout pass:demo -inkey " + ruta + ".key -in " + ruta + ".crt -out " + ruta + ".pfx");
            // Loaded from the .crt, so the returned object carries no private key; it serves only
            // for serial numbers, raw bytes and adding to the store.
            return new X509Certificate2(ruta + ".crt");
        }

        void DescripcionDeActualizacion(string version)
        {
            File.WriteAllText(Path.Combine(carpeta, "net", "update.xml"), "<item><version>" + version + "</version><url>LorveRo.zip</url></item>");
        }

        static void Ejecutar(string programa, string argumentos)
        {
            Process proceso = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true });
            // Reads standard error to the end before waiting, so a full pipe cannot stall the
            // child process.
            proceso.StandardError.ReadToEnd();
            proceso.WaitForExit();
            Assert.Equal(0, proceso.ExitCode);
        }

        // Arranca un servidor local en un puerto libre ({0} en los argumentos) y da su dirección.
        string Servir(string programa, string argumentos, string esquema)
        {
            // Binding port 0 lets the system pick a free port, which is released again for the
            // server to take.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            servidores.Add(Process.Start(new ProcessStartInfo(programa, string.Format(argumentos, puerto)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = carpeta }));
            // Polls up to 100 times with 100 ms pauses, roughly 10 seconds, and returns the
            // address even if the server never accepted a connection.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", puerto).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return esquema + "://127.0.0.1:" + puerto + "/";
        }

        bool EnAlmacen()
        {
            X509Store almacen = new X509Store(StoreLocation.CurrentUser);
            almacen.Open(OpenFlags.ReadOnly);
            // Looks only for the demo certificate, by its serial number.
            bool esta = almacen.Certificates.Find(X509FindType.FindBySerialNumber, certificado.SerialNumber, false).Count > 0;
            almacen.Close();
            return esta;
        }

        static T Control<T>(Form ventana, string nombre) where T : Control
        {
            // Searches the whole control tree; Single throws if the name matches no control or
            // more than one.
            return (T)ventana.Controls.Find(nombre, true).Single();
        }

        static string Pagina(Form ventana)
        {
            return Control<WebView2>(ventana, "webView21").Controls[0].Text;
        }

        static void Invocar(Control control, string metodo, EventArgs e)
        {
            // Invokes the protected OnKeyDown or OnClick of Control, raising the same event that
            // real input would.
            typeof(Control).GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        static void Ir(TextBox barra, string direccion)
        {
            barra.Text = direccion;
            // The Return key is what makes the address bar navigate to the typed text.
            Invocar(barra, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        static void Pulsar(Form ventana, string nombre)
        {
            Invocar(Control<PictureBox>(ventana, nombre), "OnClick", EventArgs.Empty);
        }
    }
}
