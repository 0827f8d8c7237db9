/*
 * Runs the form on an STA thread; when started with an argument, it waits for Shown so the window
 * handle exists for Invoke calls, then scans that path on a background thread.
 */
namespace file_touroku
{
    internal static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form1 = new Form1();
            //フォルダをアイコンにドロップして起動したときは、表示されてからそのフォルダを検査する
            if (args.Length > 0)
            {
                form1.Shown += (sender, e) => form1.thread_start(() => new main_loop_class(form1).open_start(args[0]));
            }
            Application.Run(form1);
        }
    }
}
