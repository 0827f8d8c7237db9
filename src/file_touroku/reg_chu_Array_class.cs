/*
 * Adds capture group 1 of every regex match in input to the caller's list and returns that same
 * list. If the pattern is invalid, the error message is logged on the form through Invoke and the
 * list comes back with whatever was already added.
 */
using System.Text.RegularExpressions;

namespace file_touroku
{
    /// <summary>
    /// 正規表現で文字列から抽出するクラス
    /// </summary>
    public class reg_chu_Array_class
    {
        //デリゲートの宣言
        private delegate void del_mes(string mes_del, int select);

        private Form1 _Form1;
        public reg_chu_Array_class(Form1 form1)
        {
            _Form1 = form1;
        }

        /// <summary>
        /// inputからpatternに一致したものの最初のグループをlistに追加して返す
        /// </summary>
        public List<string> reg_chu_kan_Array(string input, string pattern, List<string> list)
        {
            try
            {
                foreach (Match match in Regex.Matches(input, pattern))
                {
                    // When the pattern has no group 1, this adds an empty string for each match.
                    list.Add(match.Groups[1].Value);
                }
            }
            catch (Exception e)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }
            return list;
        }
    }
}
