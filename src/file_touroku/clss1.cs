/*
 * Copies, moves or deletes the files whose rows are checked in Form1's grid, using Form1's
 * checkboxes and text boxes as settings and sending every message and progress update back through
 * Form1.Invoke. The public copy_func, move_func and del_func walk the grid rows. Before each row
 * they check stop_flag and stop as soon as it is false. They pass each existing checked path to
 * the private copy, move or del, which apply the age and protection filters and then do the file
 * work. bool_to_text converts between the strings "1"/"0" and bool.
 */
using Microsoft.VisualBasic.FileIO;
using System.Text;
using System.Text.RegularExpressions;

namespace file_touroku
{

    //bool→文字列
    public class bool_to_text
    {
        /// <summary>
        /// Only "1" yields true; "0", null and every other string yield false because e starts as
        /// false.
        /// </summary>
        public bool to_bool(string uketori)
        {
            bool e = false;
            if (uketori == "1") { e = true; }
            if (uketori == "0") { e = false; }
            return e;
        }


        /// <summary>
        /// The two conditions are exclusive, so the result is always "1" or "0" and the empty
        /// initial value is never returned.
        /// </summary>
        public string FormatBool(bool uketori)
        {
            string e = "";
            if (uketori) { e = "1"; }
            if (uketori == false) { e = "0"; }
            return e;
        }
    }

    public class del_class
    {
        //デリゲートの宣言
        private delegate void del_mes(string mes_del, int select);

        /// <summary>
        /// Used with Form1.prog as (0, 1) and then (row count, 2) once before the loop, and then
        /// (current index, 3) for each row.
        /// </summary>
        private delegate void progDelegate(int del1, int del2); //ｐｒｏｇバー用


        /// <summary>
        /// The only source of settings and the target of every message; the controls are read
        /// directly each time they are needed.
        /// </summary>
        private Form1 _Form1;
        /// <summary>
        /// Both are recreated at the start of move_func and record each distinct source path with
        /// its destination; this file only writes to them.
        /// </summary>
        private List<string> begfore_List;
        private Dictionary<string, string> dic_List;
        public del_class(Form1 form1)
        {
            _Form1 = form1;
        }


        //削除の関数
        private void del(string path)
        {
            //チェックが入っていれば更新日時が1日以上前のファイルは処理しない
            if (_Form1.checkBox7.Checked)
            {
                //更新日時を取得
                DateTime lastWriteTime = System.IO.File.GetLastWriteTime(path);
                //ファイルの更新日時が1日以上前ならファイルを削除しない
                if (0 < (int)Math.Floor((DateTime.Now - lastWriteTime).TotalDays))
                {
                    // Reached when the file is at least one whole day old: 25 hours gives
                    // TotalDays 1.04, floor 1, so it is skipped; 23 hours gives floor 0 and
                    // deletion goes ahead.
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + ":1日以上前の古いファイルなので削除しません。", 2 });
                    return;
                }
            }

            //プロテクト設定がされているかどうか
            if (_Form1.checkBox11.Checked)
            {
                string rep1 = _Form1.textBox8.Text; //保護対象の正規表現
                try
                {
                    // The textBox8 pattern is matched against the full path without regard to
                    // case, so a folder name anywhere in the path can protect the file.
                    if (Regex.IsMatch(path, rep1, RegexOptions.IgnoreCase))
                    {
                        //削除させない
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + ":プロテクトで守られたフォルダ内のファイルなので削除しません。スルーします。", 2 });
                        return;
                    }
                }
                catch (Exception e2)
                {
                    //保護対象を判定できないので削除しない
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e2.Message, 2 });
                    // An invalid pattern makes IsMatch throw; the message is shown and the file is
                    // kept because protection cannot be evaluated.
                    return;
                }
            }

            // This is sent before the attempt, so it appears even when the deletion then fails.
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + "を削除します。", 2 });


            //完全削除
            if (_Form1.checkBox10.Checked)
            {
                //完全削除です
                try
                {
                    // If this throws, only the error is shown; execution continues to the log
                    // step, so the path is still written to the log.
                    File.Delete(path);
                }
                catch (Exception er)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { er.Message, 2 });
                }
            }
            else
            {  //ゴミ箱へ送る
                // This call is not wrapped in a try. An exception here leaves del, skips the log
                // step and is silently swallowed by del_func's per-row catch.
                FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }

            //削除した時のログ取得の場合

            if (_Form1.checkBox6.Checked == true)
            {
                // The writer is declared outside the try so that the finally block can close it
                // whether or not opening or writing failed.
                StreamWriter? sw2 = null;
                try
                {
                    //delete_log.txtに追加書き込み。ファイルが無ければ自動で作成
                    sw2 = new StreamWriter("delete_log.txt", true, System.Text.Encoding.GetEncoding("shift_jis"));
                    // "delete_log.txt" is a relative path, so the log goes to the process's
                    // current directory and is appended in Shift_JIS, one path per line.
                    sw2.WriteLine(path);
                }
                catch (Exception er)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { er.Message, 2 });
                }
                finally
                {
                    if (sw2 != null)
                    {
                        try
                        {
                            sw2.Close();
                        }
                        catch (Exception er)
                        {
                            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { er.Message, 2 });
                        }
                    }
                }
            }





        }
        /// <summary>
        /// Copies never overwrite: a row is skipped when a file of the same name already exists in
        /// the destination folder.
        /// </summary>
        public void copy_func()
        {
            //フォルダ名を文字列型にした枠のを代入
            string after_folder = _Form1.textBox5.Text;

            // With an empty box the message is just the suffix, because after_folder contributes
            // nothing to it.
            if (string.IsNullOrEmpty(after_folder))
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { after_folder + "フォルダが空です。", 2 });
                return;
            }
            //指定したフォルダが存在しない場合
            if (Directory.Exists(after_folder) == false)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { after_folder + "フォルダが存在しません。", 2 });
                return;
            }
            // A row whose check cell is null makes the bool cast throw, and the empty catch below
            // skips that row without a message.
            foreach (DataGridViewRow row in _Form1.dataGridView1.Rows)
            {
                //停止処理
                if (_Form1.stop_flag == false)
                {
                    return;
                }
                try
                {
                    // Column 0 holds the check state and column 2 holds the full source path.
                    if ((bool)row.Cells[0].Value == true)
                    {
                        string path = row.Cells[2].Value.ToString(); //ファイルパス
                        string name = Path.GetFileName(path); //ファイル名取得
                        // The destination keeps only the file name. For example, C:\a\x.txt with
                        // D:\out gives D:\out\x.txt, so a second checked x.txt from another folder
                        // is skipped once the first has been copied.
                        string after_path = Path.Combine(after_folder, name);



                        //指定したファイルがあって、コピー先にファイルが存在しない場合
                        if (File.Exists(path) == true && File.Exists(after_path) == false)
                        {
                            copy(path, after_path);
                        }
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }
            // The completion message is sent only after the whole loop; a stop through stop_flag
            // returns without it.
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。", 2 });
        }

        /// <summary>
        /// This follows the same flow as copy_func, and it also records source and destination
        /// pairs and drives the progress display when checkBox3 is set.
        /// </summary>
        public void move_func()
        {
            //辞書とリストの初期化
            dic_List = new Dictionary<string, string>();
            begfore_List = new List<string>();

            //フォルダ名を文字列型にした枠のを代入
            string after_folder = _Form1.textBox5.Text;

            if (string.IsNullOrEmpty(after_folder))
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { after_folder + "フォルダが空です。", 2 });
                return;
            }
            //指定したフォルダが存在しない場合
            if (Directory.Exists(after_folder) == false)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { after_folder + "フォルダが存在しません。", 2 });
                return;
            }
            int index2 = 0; //ｐｒｏｇバーのインデックス


            //ｐｒｏｇバーの表示形式をブロック形式に変更
            if (_Form1.checkBox3.Checked == true)
            {
                try
                {
                    // Progress is set up once with the full row count, so its maximum counts
                    // checked and unchecked rows alike.
                    _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { 0, 1 });
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { _Form1.dataGridView1.Rows.Count.ToString(), 5 });
                    _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { _Form1.dataGridView1.Rows.Count, 2 });

                }
                catch (Exception w)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { w.Message, 2 });

                }
            }


            foreach (DataGridViewRow row in _Form1.dataGridView1.Rows)
            {
                //停止wフラグがFalseの場合停止する
                if (_Form1.stop_flag == false)
                {
                    return;
                }
                // The index is incremented for every row visited, checked or not, so the progress
                // tracks rows rather than files moved.
                index2++;


                if (_Form1.checkBox3.Checked == true)
                {
                    //表示の進行具合も追加
                    try
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { index2.ToString(), 6 });
                        // This keeps the value reported to prog within the maximum that was set
                        // from Rows.Count.
                        if (index2 <= _Form1.dataGridView1.Rows.Count)
                        {
                            // プログレスバーの表示を進める
                            _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { index2, 3 });
                        }

                    }
                    catch (Exception w)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { w.Message, 2 });

                    }
                }

                try
                {
                    if ((bool)row.Cells[0].Value == true)
                    {
                        string path = row.Cells[2].Value.ToString(); //ファイルパス
                        string name = Path.GetFileName(path); //ファイル名取得
                        string after_path = Path.Combine(after_folder, name);

                        //もし重複リストにないなら
                        if (begfore_List.Contains(path) == false)
                        {
                            begfore_List.Add(path);
                            dic_List.Add(path, after_path);
                        }

                        //指定したファイルがあって、移動先にファイルが存在しない場合
                        if (File.Exists(path) == true && File.Exists(after_path) == false)
                        {
                            move(path, after_path);
                        }



                    }
                }
                catch (Exception)
                {
                    ;
                }
            }

            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。", 2 });

        }

        //移動
        private void move(string path, string after_path)
        {


            //チェックが入っていれば更新日時が1日以上前のファイルは処理しない
            if (_Form1.checkBox7.Checked)
            {
                //更新日時を取得
                DateTime lastWriteTime = System.IO.File.GetLastWriteTime(path);
                //ファイルの更新日時が1日以上前ならファイルを移動しない
                if (0 < (int)Math.Floor((DateTime.Now - lastWriteTime).TotalDays))
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + ":1日以上前の古いファイルなので移動しません。", 2 });
                    return;
                }
            }


            //プロテクト設定がされているかどうか
            if (_Form1.checkBox11.Checked)
            {
                string rep1 = _Form1.textBox8.Text; //保護対象の正規表現
                //fullpath確認して入ってる場合は処理を飛ばす
                if (Regex.IsMatch(path, rep1, RegexOptions.IgnoreCase))
                {
                    //移動させない
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + ":プロテクトで守られたフォルダ内のファイルなので移動しません。スルーします。", 2 });
                    return;
                }


            }


            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + "を移動します。", 2 });

            try
            {
                // File.Move does not overwrite, and any failure here is discarded without a
                // message.
                File.Move(path, after_path);
            }
            catch (Exception)
            { ; }

        }








        //コピー
        private void copy(string path, string after_path)
        {
            //チェックが入っていれば更新日時が1日以上前のファイルは処理しない
            if (_Form1.checkBox7.Checked)
            {
                //更新日時を取得
                DateTime lastWriteTime = System.IO.File.GetLastWriteTime(path);
                //ファイルの更新日時が1日以上前ならファイルをコピーしない
                if (0 < (int)Math.Floor((DateTime.Now - lastWriteTime).TotalDays))
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + ":1日以上前の古いファイルなのでコピーしません。", 2 });
                    return;
                }
            }

            // copy applies only the age filter; the protection pattern in textBox8 is not
            // consulted for copies.
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { path + "を" + after_path + "にコピーします。", 2 });

            try
            {
                // Without the overwrite flag, File.Copy throws if the destination exists;
                // copy_func checks this first, and any remaining error is ignored.
                File.Copy(path, after_path);
            }
            catch (Exception)
            { ; }


        }


        /// <summary>
        /// Deletion needs no destination folder. Each checked row whose file still exists goes to
        /// del, and the same progress steps as in move_func are used.
        /// </summary>
        public void del_func()
        {
            int index2 = 0; //ｐｒｏｇバーのインデックス


            //ｐｒｏｇバーの表示形式をブロック形式に変更
            if (_Form1.checkBox3.Checked == true)
            {
                try
                {
                    _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { 0, 1 });
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { _Form1.dataGridView1.Rows.Count.ToString(), 5 });
                    _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { _Form1.dataGridView1.Rows.Count, 2 });

                }
                catch (Exception w)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { w.Message, 2 });

                }
            }


            foreach (DataGridViewRow row in _Form1.dataGridView1.Rows)
            {
                //停止wフラグがFalseの場合停止する
                if (_Form1.stop_flag == false)
                {
                    return;
                }
                index2++;


                if (_Form1.checkBox3.Checked == true)
                {
                    //表示の進行具合も追加
                    try
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { index2.ToString(), 6 });
                        if (index2 <= _Form1.dataGridView1.Rows.Count)
                        {
                            // プログレスバーの表示を進める
                            _Form1.Invoke(new progDelegate(_Form1.prog), new object[] { index2, 3 });
                        }

                    }
                    catch (Exception w)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { w.Message, 2 });

                    }
                }

                try
                {
                    if ((bool)row.Cells[0].Value == true)
                    {
                        string path = row.Cells[2].Value.ToString(); //ファイルパス
                        if (File.Exists(path) == true)
                        {
                            del(path);
                        }


                    }
                }
                catch (Exception)
                {
                    ;
                }
            }

            // This is sent only when the loop completes; stopping through stop_flag returns
            // earlier without it.
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。", 2 });


        }



    }



}
