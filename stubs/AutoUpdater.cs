// Replacement for the NuGet package Autoupdater.NET.Official, which is not served here:
// the members that LorveRo calls. Start reads the update description
// <item><version>…</version><url>…</url></item> and offers a higher version.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static Version InstalledVersion;
        public static bool ShowSkipButton = true;
        public static bool ShowRemindLaterButton = true;
        public static bool ClearAppDirectory;

        public static void Start(string appCast)
        {
            Version version_nueva;
            Uri url_descarga;
            try
            {
                XmlDocument descripcion = new XmlDocument();
                descripcion.LoadXml(new WebClient().DownloadString(appCast));
                version_nueva = new Version(descripcion.SelectSingleNode("item/version").InnerText.Trim());
                url_descarga = new Uri(new Uri(appCast), descripcion.SelectSingleNode("item/url").InnerText.Trim());
            }
            catch (Exception)
            {
                return;
            }

            if (version_nueva <= InstalledVersion)
            {
                return;
            }

            // ShowSkipButton and ShowRemindLaterButton are never read here. The offer is a plain
            // Yes/No message box on the calling thread, unlike the real library, which checks in
            // the background and shows its own update form.
            DialogResult result = MessageBox.Show("Hay una nueva versión " + version_nueva + " disponible. Está usando la versión " + InstalledVersion + ". ¿Desea actualizar ahora?", "Actualización disponible", MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
            {
                return;
            }

            string descarga = Path.Combine(Path.GetTempPath(), Path.GetFileName(url_descarga.LocalPath));
            try
            {
                new WebClient().DownloadFile(url_descarga, descarga);
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se ha podido descargar la actualización: " + ex.Message);
                return;
            }

            if (descarga.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                string carpeta = AppDomain.CurrentDomain.BaseDirectory;
                if (ClearAppDirectory)
                {
                    foreach (string fichero in Directory.GetFiles(carpeta, "*", SearchOption.AllDirectories))
                    {
                        File.Delete(fichero);
                    }
                }
                using (ZipArchive zip = ZipFile.OpenRead(descarga))
                {
                    foreach (ZipArchiveEntry entrada in zip.Entries)
                    {
                        string destino = Path.Combine(carpeta, entrada.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(destino));
                        if (entrada.Name != "")
                        {
                            entrada.ExtractToFile(destino, true);
                        }
                    }
                }
            }
            else
            {
                Process.Start(descarga);
            }
            Environment.Exit(0);
        }
    }
}
