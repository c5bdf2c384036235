using System;
using System.Windows.Forms;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppContext.Initialize();
            SplashScreen.Close();
            AppContext.ScheduleNextRun(DateTime.Now);
            using (MainForm mainForm = new MainForm())
            {
                mainForm.FormClosing += (sender, e) => AppContext.Shutdown(true);
                Application.Run(mainForm);
            }
        }
    }
}
