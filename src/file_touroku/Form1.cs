/*
 * Starts every job (scan, batch, benchmark, dropped paths, delete, move, copy) on its own
 * background thread, handing the form itself to a new main_loop_class or del_class. The public
 * methods let code that holds the form read the folder path and update the log, counters, progress
 * bar, duplicate grid and busy animation. stop_flag is shared with those jobs: the stop button
 * only clears it, and delete, move and copy set it back to true before they start. benchi_file and
 * strFileName are filled on the UI thread before the job thread starts. Apart from
 * combo_text_read, these methods touch controls directly, so other threads must reach them through
 * Invoke.
 */
using System.Data;

namespace file_touroku
{
    public partial class Form1 : Form
    {
        //停止フラグ（falseになったら処理を止める）
        public bool stop_flag = true;
        //終了フラグ（処理が終わったらtrue）
        public bool end_flag = true;
        //ベンチマークで測定するファイル
        public string benchi_file = "";
        //ドラッグドロップされたファイル・フォルダ
        public string[] strFileName;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// バックグラウンドのスレッドで処理を開始する
        /// </summary>
        internal void thread_start(ThreadStart func)
        {
            Thread thread = new Thread(func);
            // A background thread does not keep the process alive, so closing the window also ends
            // any job that is still running.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 検査するフォルダのパスを読む（別スレッドからも呼ばれる）
        /// </summary>
        public string combo_text_read()
        {
            // Invoke runs the getter on the UI thread and blocks until it returns, so a worker
            // thread can read the combo box without touching the control itself.
            return (string)Invoke(new Func<string>(() => comboBox1.Text));
        }

        /// <summary>
        /// メッセージの表示。2:ログに追加 5:総数 6:現在の数
        /// </summary>
        public void mes1_kansu(string mes, int select)
        {
            // Any select value other than 2, 5 or 6 is ignored, e.g. (\"120\", 5) shows 総数：120 and
            // (\"x\", 3) does nothing.
            if (select == 2)
            {
                textBox2.AppendText(mes + Environment.NewLine);
            }
            if (select == 5)
            {
                label1.Text = "総数：" + mes;
            }
            if (select == 6)
            {
                label2.Text = "現在：" + mes;
            }
        }

        /// <summary>
        /// プログレスバー。1:ブロック形式にして値 2:最大値 3:値
        /// </summary>
        public void prog(int value, int mode)
        {
            //プログレスバーを表示しない時は触らない
            if (checkBox3.Checked == false) { return; }
            // Value must lie between Minimum and Maximum or the control throws, so mode 2 has to
            // set the maximum before values are sent with mode 1 or 3.
            if (mode == 1)
            {
                progressBar1.Style = ProgressBarStyle.Blocks;
                progressBar1.Value = value;
            }
            if (mode == 2)
            {
                progressBar1.Maximum = value;
            }
            if (mode == 3)
            {
                progressBar1.Value = value;
            }
        }

        /// <summary>
        /// 重複ファイルの表を表示する
        /// </summary>
        public void dataGridView_add(DataTable dataTable)
        {
            // Binding a new table replaces whatever grid was shown before.
            dataGridView1.DataSource = dataTable;
        }

        //実行中のアニメーションを表示
        public void gif_anime_start()
        {
            pictureBox1.Visible = true;
        }

        //実行中のアニメーションを消す
        public void gif_anime_func()
        {
            pictureBox1.Visible = false;
        }

        //検査開始
        private void button1_Click(object sender, EventArgs e)
        {
            thread_start(new main_loop_class(this).bt_start);
        }

        //停止
        private void button2_Click(object sender, EventArgs e)
        {
            // This only clears the flag, so the running job stops when it next reads stop_flag.
            stop_flag = false;
        }

        //削除
        private void button3_Click(object sender, EventArgs e)
        {
            // Set back to true so that an earlier stop click does not halt the new job at once.
            stop_flag = true;
            thread_start(new del_class(this).del_func);
        }

        //移動
        private void button4_Click(object sender, EventArgs e)
        {
            stop_flag = true;
            thread_start(new del_class(this).move_func);
        }

        //コピー
        private void button5_Click(object sender, EventArgs e)
        {
            stop_flag = true;
            thread_start(new del_class(this).copy_func);
        }

        //バッチ（folder.txtのフォルダを順に検査）
        private void button6_Click(object sender, EventArgs e)
        {
            thread_start(new main_loop_class(this).batch_start);
        }

        //ベンチマーク
        private void button7_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // If the dialog is cancelled, nothing starts and benchi_file keeps its previous
                // value.
                benchi_file = dialog.FileName;
            }
            thread_start(new main_loop_class(this).benchimark_main);
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // Any other data format leaves Effect at None, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        //ドロップされたファイル・フォルダを検査
        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            // Stored on the form before the thread starts; the next drop replaces the array.
            strFileName = (string[])e.Data.GetData(DataFormats.FileDrop);
            thread_start(new main_loop_class(this).d_d_start);
        }
    }
}
