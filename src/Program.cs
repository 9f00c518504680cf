namespace Bankroller
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Start of the program: opens the Bankroll Management window for the bankroll given as the
    /// first argument, for example "1000" or "1234.56".
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new BRManagement(decimal.Parse(args[0], CultureInfo.InvariantCulture)));
        }
    }
}
