using System;
using System.Windows.Forms;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// How the program was started.
    /// </summary>
    internal static class ProgramArguments
    {
        /// <summary>
        /// True when started with /hidden or -hidden: only the tray icon shows.
        /// </summary>
        public static bool StartupHidden { get; set; }

        public static void Parse(string[] args)
        {
            foreach (string arg in args)
            {
                if (String.Equals(arg, "/hidden", StringComparison.OrdinalIgnoreCase) || String.Equals(arg, "-hidden", StringComparison.OrdinalIgnoreCase))
                    StartupHidden = true;
            }
        }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ProgramArguments.Parse(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SkinnedForm form = new SkinnedForm();
            if (ProgramArguments.StartupHidden)
            {
                // The form closes itself at load and the tray icon keeps the program running
                // until its Exit.
                form.Show();
                Application.Run();
            }
            else
            {
                Application.Run(form);
            }
        }
    }
}
