/*
 * Starts the application: configures log4net, shows the AboutCalviTo dialog modally over the main
 * frame, and runs the message loop only if CheckProbStart(false) on that frame returns true.
 */
using System;
using System.Windows.Forms;
using Migrator.Dialogs;

namespace Migrator
{
  public static class Program
  {
    /// <summary>
    /// Public and static, so any code can reach the single main frame created in Main.
    /// </summary>
    public static MainFrame mFrame;

    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static void Main()
    {
      log4net.Config.XmlConfigurator.Configure();

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      
      mFrame = new MainFrame();

      AboutCalviTo aboutCalviTo = new AboutCalviTo();
      aboutCalviTo.ShowDialog(mFrame);

      if (!mFrame.CheckProbStart(false))
      {
        return;
      }

      Application.Run(mFrame);
    }
  }
}
