using System;
using System.Windows.Forms;
using Calbedor.Net.Classes;

namespace Calbedor.Net
{
    public static class Program
    {
        /// <summary>
        /// Главное окно программы
        /// </summary>
        public static MainForm MainForm { get; set; }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SettingsReader.Load();
            MainForm.ControllerKey = (Controllers)SettingsReader.Settings.Controllerkey;
            Application.Run(MainForm = new MainForm());
        }
    }
}
