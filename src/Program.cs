/*
 * Starts the WinForms application by storing the assembly version and whether any network
 * interface is up in static fields, then runs a LorveRo window built from the first five
 * command-line arguments. The public static fields are shared state: the tests set version and
 * internet themselves and read SerialNumberGet, existe_certificado and userDataFolder1 after the
 * window opens.
 */
using System;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;

namespace LorveRo
{
    static class Program
    {
        public static string UrlGet;
        public static string file;
        public static string admin_id;
        public static string SerialNumberGet;
        public static string existe_certificado;
        public static string cn;
        public static string userDataFolder1;
        public static string WebView2_Runtime_version;
        public static string version;
        public static bool internet;

        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            internet = NetworkInterface.GetIsNetworkAvailable();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only args[0] to args[4] are passed on. With fewer than five arguments the indexer
            // throws IndexOutOfRangeException before any window is created, and any further
            // arguments are ignored.
            Application.Run(new LorveRo(args[0], args[1], args[2], args[3], args[4]));
        }
    }
}
