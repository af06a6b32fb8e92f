/*
 * Reads one INI-style section of a UTF-8 language file into a table keyed by lowercase names, then
 * applies it to a control tree. UpdateLanguage picks the section named after the form's Name. Only
 * when ReadLanguageResource reports no error does UpdateControlText walk the form and every
 * descendant recursively, replacing Text wherever the lowercase control name is a key.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Nova.Resource.Language
{
    /// <summary>
    /// 多语言工具。语言文件是 UTF-8 的 INI 文本：
    /// [节名] 开始一节，其下每行 键=值；以 ; 或 # 开头的行是注释；值里的 \n 表示换行。
    /// 键不区分大小写（读入时转成小写）。
    /// 窗体的节名就是窗体的 Name，节里的键是控件的 Name（窗体自己的 Name 对应窗体标题）。
    /// </summary>
    public static class MultiLanguageUtils
    {
        /// <summary>
        /// 按语言文件中与窗体同名的节，更新窗体及其所有子控件的文字。
        /// 文件或节不存在时界面不变。
        /// </summary>
        /// <param name="langResFile">语言文件</param>
        /// <param name="form">窗体（或控件）</param>
        public static void UpdateLanguage(string langResFile, System.Windows.Forms.Control form)
        {
            if (form == null)
            {
                return;
            }
            Hashtable table = null;
            // ReadLanguageResource always assigns a fresh table, so the null passed here is
            // replaced.
            string strErr = ReadLanguageResource(langResFile, form.Name, ref table);
            // Any error (missing file, read failure, absent section) leaves every text unchanged,
            // and the message is discarded.
            if (strErr.Length > 0)
            {
                return;
            }
            UpdateControlText(form, table);
        }

        /// <summary>
        /// 读取语言文件中一节的全部键值，键为小写。
        /// 返回空串表示成功，否则返回错误信息（此时 table 为空表）。
        /// </summary>
        /// <param name="langResFile">语言文件</param>
        /// <param name="sectionName">节名</param>
        /// <param name="table">读出的键值表</param>
        public static string ReadLanguageResource(string langResFile, string sectionName, ref Hashtable table)
        {
            // Assigned before any check, so callers get an empty table even when an error string
            // is returned.
            table = new Hashtable();
            if (string.IsNullOrEmpty(langResFile) || !File.Exists(langResFile))
            {
                return "Language file not found: " + langResFile;
            }
            string[] lines;
            try
            {
                lines = File.ReadAllLines(langResFile, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                return "Language file can't be read: " + ex.Message;
            }

            bool isFound = false;
            bool isInSection = false;
            // isInSection marks whether the current line belongs to the wanted section. A later
            // header with the same name resumes it, so repeated sections merge, with later keys
            // winning.
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Ignores case and spaces inside the brackets, so "[ MainForm ]" selects
                    // section "mainform".
                    isInSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), sectionName, StringComparison.OrdinalIgnoreCase);
                    // Stays true once any matching header is seen, so a section with no keys still
                    // counts as success.
                    isFound |= isInSection;
                    continue;
                }
                int index = line.IndexOf('=');
                // Skips lines before the wanted header and lines with no '=' or a leading '=' (an
                // empty key).
                if (!isInSection || index <= 0)
                {
                    continue;
                }
                // Splits at the first '=' only, so "btnOk = OK=Yes" gives key "btnok" and value
                // "OK=Yes".
                string key = line.Substring(0, index).Trim().ToLower();
                // The two-character text backslash-n becomes a real line break.
                string value = line.Substring(index + 1).Trim().Replace("\\n", "\n");
                table[key] = value;
            }
            if (!isFound)
            {
                return "Section [" + sectionName + "] not found in " + langResFile;
            }
            return "";
        }

        /// <summary>
        /// 控件名在表中时换成表中的文字，再处理子控件
        /// </summary>
        private static void UpdateControlText(System.Windows.Forms.Control control, Hashtable table)
        {
            // Controls without a Name keep their text, but their children are still visited.
            if (!string.IsNullOrEmpty(control.Name))
            {
                string key = control.Name.ToLower();
                if (table.Contains(key))
                {
                    control.Text = (string)table[key];
                }
            }
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                UpdateControlText(child, table);
            }
        }
    }
}
