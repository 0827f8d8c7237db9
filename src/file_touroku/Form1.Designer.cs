namespace file_touroku
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 枠の中に上から順にコントロールを並べる
        /// </summary>
        private GroupBox group_make(string text, int width, int height, params Control[] controls)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.AddRange(controls);
            GroupBox group = new GroupBox { Text = text, Size = new Size(width, height) };
            group.Controls.Add(panel);
            return group;
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            //検査するもの
            radioButton9 = new RadioButton { Text = "1フォルダ", AutoSize = true, Checked = true };
            comboBox1 = new ComboBox { Width = 250 };
            radioButton16 = new RadioButton { Text = "folder.txt のフォルダ", AutoSize = true };
            radioButton17 = new RadioButton { Text = "下のフォルダ（1行に1つ）", AutoSize = true };
            textBox11 = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(250, 50) };
            radioButton7 = new RadioButton { Text = "NTFSドライブ（MFT、管理者権限）", AutoSize = true };
            TextBox17 = new TextBox { Width = 40 };
            checkBox2 = new CheckBox { Text = "10MB以上をサイズで集計", AutoSize = true };
            //ファイルの列挙方法
            radioButton5 = new RadioButton { Text = "cmd dir /s /b", AutoSize = true };
            radioButton6 = new RadioButton { Text = "Directory.GetFiles", AutoSize = true };
            radioButton4 = new RadioButton { Text = "Directory.EnumerateFiles", AutoSize = true, Checked = true };
            checkBox9 = new CheckBox { Text = "検索パターン（例 *.jpg）", AutoSize = true };
            textBox9 = new TextBox { Width = 120 };
            checkBox4 = new CheckBox { Text = "検査したフォルダを folder.txt に記録", AutoSize = true };
            checkBox61 = new CheckBox { Text = "パスの正規表現で絞り込む", AutoSize = true };
            textBox3 = new TextBox { Width = 200 };
            //ハッシュ
            radioButton18 = new RadioButton { Text = "CRC32", AutoSize = true };
            radioButton21 = new RadioButton { Text = "SHA1", AutoSize = true };
            radioButton22 = new RadioButton { Text = "MD5", AutoSize = true, Checked = true };
            radioButton23 = new RadioButton { Text = "BLAKE3", AutoSize = true };
            radioButton24 = new RadioButton { Text = "xxHash64", AutoSize = true };
            //チェックを外して残すもの
            radioButton12 = new RadioButton { Text = "日時の昇順で最初を残す", AutoSize = true, Checked = true };
            radioButton11 = new RadioButton { Text = "日時の降順で最初を残す", AutoSize = true };
            radioButton14 = new RadioButton { Text = "正規表現に一致するパスを残す", AutoSize = true };
            radioButton15 = new RadioButton { Text = "正規表現に一致するパスをチェック", AutoSize = true };
            textBox10 = new TextBox { Width = 200 };
            //日時
            radioButton1 = new RadioButton { Text = "最終更新日時", AutoSize = true, Checked = true };
            radioButton2 = new RadioButton { Text = "最終アクセス日時", AutoSize = true };
            radioButton3 = new RadioButton { Text = "作成日時", AutoSize = true };
            //オプション
            checkBox3 = new CheckBox { Text = "プログレスバーを表示（更新間隔）", AutoSize = true, Checked = true };
            textBox4 = new TextBox { Text = "10000", Width = 80 };
            checkBox1 = new CheckBox { Text = "ドライブから取得する数の上限", AutoSize = true };
            textBox1 = new TextBox { Text = "10000", Width = 80 };
            checkBox5 = new CheckBox { Text = "実行中のアニメーション", AutoSize = true };
            checkBox8 = new CheckBox { Text = "サイズをバイトで表示", AutoSize = true };
            //チェックしたファイルの処理
            checkBox10 = new CheckBox { Text = "完全に削除（外すとゴミ箱へ）", AutoSize = true };
            checkBox6 = new CheckBox { Text = "削除したパスを delete_log.txt に記録", AutoSize = true };
            checkBox7 = new CheckBox { Text = "更新日時が1日以上前のファイルは処理しない", AutoSize = true };
            checkBox11 = new CheckBox { Text = "正規表現に一致するパスを保護", AutoSize = true };
            textBox8 = new TextBox { Width = 250 };
            label3 = new Label { Text = "移動・コピー先のフォルダ", AutoSize = true };
            textBox5 = new TextBox { Width = 250 };
            //ボタンと結果
            button1 = new Button { Text = "検査開始", AutoSize = true };
            button2 = new Button { Text = "停止", AutoSize = true };
            button3 = new Button { Text = "削除", AutoSize = true };
            button4 = new Button { Text = "移動", AutoSize = true };
            button5 = new Button { Text = "コピー", AutoSize = true };
            button6 = new Button { Text = "バッチ", AutoSize = true };
            button7 = new Button { Text = "ベンチマーク", AutoSize = true };
            label1 = new Label { Text = "総数：", AutoSize = true };
            label2 = new Label { Text = "現在：", AutoSize = true };
            progressBar1 = new ProgressBar { Width = 250 };
            pictureBox1 = new PictureBox { Size = new Size(32, 32), Visible = false };
            dataGridView1 = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
            textBox2 = new TextBox { Dock = DockStyle.Bottom, Height = 160, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

            FlowLayoutPanel panel1 = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 600, AutoScroll = true };
            panel1.Controls.AddRange(new Control[] {
                group_make("検査するもの", 285, 290, radioButton9, comboBox1, radioButton16, radioButton17, textBox11, radioButton7, TextBox17, checkBox2),
                group_make("ファイルの列挙", 285, 290, radioButton5, radioButton6, radioButton4, checkBox9, textBox9, checkBox4, checkBox61, textBox3),
                group_make("ハッシュ", 285, 145, radioButton18, radioButton21, radioButton22, radioButton23, radioButton24),
                group_make("日時", 285, 145, radioButton1, radioButton2, radioButton3),
                group_make("チェックを外して残すもの", 285, 180, radioButton12, radioButton11, radioButton14, radioButton15, textBox10),
                group_make("オプション", 285, 180, checkBox3, textBox4, checkBox1, textBox1, checkBox5, checkBox8),
                group_make("チェックしたファイル", 576, 200, checkBox10, checkBox6, checkBox7, checkBox11, textBox8, label3, textBox5) });
            FlowLayoutPanel panel2 = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
            panel2.Controls.AddRange(new Control[] { button1, button2, button3, button4, button5, button6, button7, progressBar1, label1, label2, pictureBox1 });

            button1.Click += button1_Click;
            button2.Click += button2_Click;
            button3.Click += button3_Click;
            button4.Click += button4_Click;
            button5.Click += button5_Click;
            button6.Click += button6_Click;
            button7.Click += button7_Click;
            DragEnter += Form1_DragEnter;
            DragDrop += Form1_DragDrop;

            AllowDrop = true;
            ClientSize = new Size(1280, 860);
            Controls.Add(dataGridView1);
            Controls.Add(textBox2);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Text = "file_touroku 重複ファイル検出";
        }

        public RadioButton radioButton1;
        public RadioButton radioButton2;
        public RadioButton radioButton3;
        public RadioButton radioButton4;
        public RadioButton radioButton5;
        public RadioButton radioButton6;
        public RadioButton radioButton7;
        public RadioButton radioButton9;
        public RadioButton radioButton11;
        public RadioButton radioButton12;
        public RadioButton radioButton14;
        public RadioButton radioButton15;
        public RadioButton radioButton16;
        public RadioButton radioButton17;
        public RadioButton radioButton18;
        public RadioButton radioButton21;
        public RadioButton radioButton22;
        public RadioButton radioButton23;
        public RadioButton radioButton24;
        public CheckBox checkBox1;
        public CheckBox checkBox2;
        public CheckBox checkBox3;
        public CheckBox checkBox4;
        public CheckBox checkBox5;
        public CheckBox checkBox6;
        public CheckBox checkBox7;
        public CheckBox checkBox8;
        public CheckBox checkBox9;
        public CheckBox checkBox10;
        public CheckBox checkBox11;
        public CheckBox checkBox61;
        public ComboBox comboBox1;
        public TextBox textBox1;
        public TextBox textBox2;
        public TextBox textBox3;
        public TextBox textBox4;
        public TextBox textBox5;
        public TextBox textBox8;
        public TextBox textBox9;
        public TextBox textBox10;
        public TextBox textBox11;
        public TextBox TextBox17;
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        public Button button5;
        public Button button6;
        public Button button7;
        public Label label1;
        public Label label2;
        public Label label3;
        public ProgressBar progressBar1;
        public PictureBox pictureBox1;
        public DataGridView dataGridView1;
    }
}
