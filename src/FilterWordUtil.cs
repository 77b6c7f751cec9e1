/*
 * Finds banned words in SourctText by indexing each word under its first character. At each text
 * position it compares the rest of each candidate word against the characters that follow,
 * skipping spaces and counting them into the match span. Filter and CheckFilter walk the text and
 * hand each candidate to Check through the shared cursor, nextCursor and wordlenght fields, so
 * Check only works after a caller has set cursor. Filter overwrites every matched span and returns
 * the new text, while CheckFilter stops at the first hit. The word table loads lazily on first
 * use.
 */
using System.Collections.Generic;
using System;
using Game;
using System.Linq;

public class FilterWordUtil : Singleton<FilterWordUtil>
{
    private string dictionaryPath = "wordfilter";

    /// <summary>
    /// Indexed by a word's first character. Each slot holds the remainders of all banned words
    /// starting with that character, or null when none do; for example, 'bad' is stored under 'b'
    /// as 'ad'.
    /// </summary>
    private WordGroup[] MEMORYLEXICON = new WordGroup[65535];


    /// <summary>
    /// Index of the candidate match's first character; Filter and CheckFilter keep it equal to
    /// their loop index k, and Check starts from it.
    /// </summary>
    private int cursor;
    /// <summary>
    /// Set by Check to the number of characters a match spans beyond its first one, skipped spaces
    /// included, so a hit covers wordlenght + 1 characters from cursor.
    /// </summary>
    private int wordlenght;
    private string sourctText = string.Empty;
    private int nextCursor;

    /// <summary>
    /// Nothing here clears it, so spans from every Filter or CheckFilter call accumulate.
    /// </summary>
    private List<string> illegalWords = new List<string>(); //记录违禁词


    /// <summary>
    /// Stays null until the first load, and LoadDictionary uses that as its loaded-once check.
    /// </summary>
    private Dictionary<uint, WorkData> wordDatas;
    public string DictionaryPath
    {
        get { return dictionaryPath; }
        set { dictionaryPath = value; }
    }

    public string SourctText
    {
        get { return sourctText; }
        set { sourctText = value; }
    }

    public List<string> IllegalWords
    {
        get { return illegalWords; }
    }
    //判断是否是汉字
    private bool isCHS(char character)
    {
        if (character >= 0x4E00 && character <= 0x9FA5)
            return true;
        else
            return false;
    }
    //判断是否数字
    private bool isNum(char character)
    {
        if (character >= 48 && character <= 57)
            return true;
        else
            return false;
    }
    //判断是否是英文字母
    private bool isAlphabet(char character)
    {
        if ((character >= 0x61 && character <= 0x7A) || (character >= 0x41 && character <= 0x5A))
            return true;
        else
            return false;
    }
    //判断是否是点号
    private bool isPoint(char character)
    {
        return character == 0x2E;
    }
    //全角转换为半角
    private string ToDBC(string input)
    {
        char[] c = input.ToCharArray();
        int sl = c.Length;

        for (int i = 0; i < sl; i++)
        {
            char c1 = c[i];
            // 12288 is the ideographic space and becomes a normal space; 65281 to 65374 are
            // full-width forms of ASCII 33 to 126, so full-width 'Ａ' (65313) becomes 'A' (65),
            // then 'a' after ToLower.
            if (c1 == 12288)
            {
                c1 = (char)32;
            }
            else if (c1 > 65280 && c1 < 65375)
            {
                c1 = (char)(c1 - 65248);
            }
            c[i] = c1;
        }
        return new string(c).ToLower();
    }
    //读取词库
    public void LoadDictionary()
    {
        // After one load wordDatas is non-null, so later calls do nothing. DictionaryPath only
        // gates the load, because the table read is always f_filter_word.
        if (wordDatas == null && DictionaryPath != string.Empty)
        {
            List<string> tempSplitStr = new List<string>();
            Array.Clear(MEMORYLEXICON, 0, MEMORYLEXICON.Length);

            wordDatas = XMLReader.ReadBinaryConfigs<uint, WorkData>("f_filter_word");

            //遍历将屏蔽词录入 tempSplitStr
            var array = wordDatas.ToArray();
            for (int i = 0, max = array.Length; i < max; i++)
            {
                WorkData wordData = array[i].Value;
                string values = wordData.name;
                tempSplitStr.Add(values);
            }
            //遍历将屏蔽词录入 MEMORYLEXICON
            for (int k = 0; k < tempSplitStr.Count; k++)
            {
                // Null and empty names are skipped because they have no first character to index
                // by; duplicate names are added twice.
                if (tempSplitStr[k] != null && tempSplitStr[k] != "")
                {
                    WordGroup group = MEMORYLEXICON[tempSplitStr[k][0]];

                    if (group == null)
                    {
                        group = new WordGroup();
                        MEMORYLEXICON[tempSplitStr[k][0]] = group;
                    }
                    // An empty remainder marks a one-character banned word.
                    group.Add(tempSplitStr[k].Substring(1));
                }
            }
        }

    }
    //Check Word
    private bool Check(string blackWord)
    {
        LoadDictionary();
        wordlenght = 0;
        string toFilterWord = blackWord.Replace("__and__", "&");
        string currentMsg = sourctText;
        // Starts just after the first character, which the caller already matched by choosing this
        // group.
        nextCursor = cursor + 1;
        bool isBreak = false;

        for (int i = 0; i < toFilterWord.Length; i++)
        {
            int num = 0;
            if (nextCursor >= sourctText.Length)
            {
                isBreak = false;
                break;

            }
            // Spaces at nextCursor are counted in num so the comparison skips them, and they are
            // added to wordlenght so they fall inside the replaced span.
            for (int j = nextCursor; j < sourctText.Length; j++)
            {

                if (isPoint(currentMsg[j]))
                {
                    continue;
                }
                else
                {
                    if (sourctText[j] == ' ')
                    {
                        num++;
                        if (nextCursor + num >= sourctText.Length)
                        {
                            break;

                        }
                        wordlenght++;

                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Compares the character after the skipped spaces; any mismatch fails the whole word.
            if (nextCursor + num < sourctText.Length && toFilterWord[i] == currentMsg[nextCursor + num])
            {
                isBreak = true;

            }
            else
            {
                isBreak = false;
                break;
            }

            nextCursor = nextCursor + 1 + num;
            wordlenght++;


        }

        // An empty remainder never enters the loop, so one-character words return false here and
        // callers handle them separately.
        return isBreak;
    }

    //运行具体脏词屏蔽
    public string Filter(char replaceChar)
    {
        LoadDictionary();

        cursor = 0;

        nextCursor = 0;
        wordlenght = 0;

        if (sourctText != string.Empty)
        {

            char[] reciveText = sourctText.ToCharArray();

            for (int k = 0; k < SourctText.Length; k++)
            {

                WordGroup charGroup = MEMORYLEXICON[SourctText[k]];
                if (charGroup != null)
                {
                    // Longer words are tried before shorter ones with the same first character;
                    // WordGroup only sorts the first time.
                    charGroup.Sort();

                    for (int i = 0; i < charGroup.Count(); i++)
                    {
                        //检查当前脏词是否符合字数规则
                        string word = charGroup.GetWord(i);

                        if (Check(word))
                        {

                            string strToSqrChar = string.Empty;
                            // Example: for banned word 'bad' and text 'b a d', Check returns true
                            // with wordlenght 4, so all five characters from cursor, spaces
                            // included, are recorded and replaced.
                            for (int j = 0; j < wordlenght + 1; j++)
                            {

                                // Each character is appended before it is overwritten, so the
                                // recorded word is the text as typed.
                                Convert.ToString(strToSqrChar += (reciveText[j + cursor]));
                                reciveText[j + cursor] = replaceChar;
                            }
                            illegalWords.Add(strToSqrChar);
                            // Cursor and k are moved past the span together; the loop's own
                            // increments then put both on the first character after the match.
                            cursor += wordlenght;
                            k += wordlenght;
                            break;

                        }
                        // One-character banned words are replaced here directly because Check
                        // cannot match them.
                        if (word.Length == 0)
                        {
                            reciveText[k] = replaceChar;
                        }

                    }
                }


                cursor++;
            }

            return new string(reciveText);
        }
        else
        {
            return string.Empty;
        }
    }


    /// <summary>
    /// 检查违禁词
    /// </summary>
    /// <returns></returns>
    public bool CheckFilter()
    {
        LoadDictionary();
        cursor = 0;
        nextCursor = 0;
        wordlenght = 0;

        if (sourctText != string.Empty)
        {
            char[] reciveText = sourctText.ToCharArray();

            for (int k = 0; k < SourctText.Length; k++)
            {
                WordGroup charGroup = MEMORYLEXICON[SourctText[k]];
                if (charGroup != null)
                {
                    // Unlike Filter, the group is not sorted here, so words are tried in load
                    // order.
                    for (int i = 0; i < charGroup.Count(); i++)
                    {
                        //检查当前脏词是否符合字数规则
                        string word = charGroup.GetWord(i);

                        // The empty-remainder test comes first, so a one-character word counts as
                        // a hit without calling Check.
                        wordlenght = 0;
                        if (word.Length == 0 || (Check(word)))
                        {
                            string strToSqrChar = string.Empty;
                            for (int j = 0; j < wordlenght + 1; j++)
                            {
                                strToSqrChar += System.Convert.ToString(reciveText[j + cursor]);
                            }
                            illegalWords.Add(strToSqrChar);
                            cursor += wordlenght;
                            k += wordlenght;
                            // Only the first hit is recorded, and the text itself is left
                            // unchanged.
                            return true;
                        }
                    }
                }
                cursor++;
            }

            return false;
        }
        else
        {
            return false;
        }
    }
}
//辅助类
class WordGroup
{
    List<string> groupList;
    bool hasSort = false;
    public WordGroup()
    {
        groupList = new List<string>();
    }


    public void Add(string word)
    {
        groupList.Add(word);
    }

    public void Sort()
    {
        if (hasSort)
        {
            return;
        }

        hasSort = true;

        // Orders remainders by descending length.
        groupList.Sort((left, right) => { if (left.Length > right.Length)return -1; if (left.Length == right.Length)return 0; return 1; });
    }

    public int Count()
    {
        return groupList.Count;
    }

    public string GetWord(int index)
    {
        return groupList[index];
    }

}
