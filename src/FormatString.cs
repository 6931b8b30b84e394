/*
 * Builds a message from styled segments and returns its first n visible characters as Unity rich
 * text. Add appends a segment and grows the visible length. Substring walks the segments in order,
 * emitting whole segments until it reaches the one holding the cut. That segment is truncated
 * inside its own tags, so markup never counts toward the length.
 */
using System.Collections.Generic;

public class FormatString
{
    List<FormatSubstring> strings;
    int length;

    public FormatString()
    {
        strings = new List<FormatSubstring>();
        length = 0;
    }

    public FormatString Add(string str, bool bold = false, bool italic = false, int size = 20, string color = "black")
    {
        strings.Add(new FormatSubstring(str, bold, italic, size, color));
        length += str.Length;
        return this;
    }

    public string Substring(int x)
    {
        if (x <= 0)
        {
            return "";
        }
        string temp = "";
        int count = 0;
        for (int i = 0; i < strings.Count; i++)
        {
            // With segments "Hi" and "there" and x = 4, "Hi" (2 < 4) is added whole and count
            // becomes 2. Then "there" reaches 7 ≥ 4, so its first 2 characters "th" end the
            // result. An x beyond the total returns every segment whole.
            if (count+strings[i].Length() >= x)
            {
                temp += strings[i].Substring(x - count);
                break;
            }
            else
            {
                temp += strings[i].ToString();
                count += strings[i].Length();
            }
        }
        return temp;
    }

    public int Length()
    {
        return length;
    }

    private class FormatSubstring
    {
        string str;
        string color;
        bool bold;
        bool italic;
        int size;

        public FormatSubstring(string str, bool bold, bool italic, int size, string color)
        {
            this.str = str;
            this.bold = bold;
            this.italic = italic;
            this.size = size;
            this.color = color;
        }

        /// <summary>
        /// x must not exceed the segment length because str.Substring(0, x) is used; the outer
        /// Substring only passes x - count within that range. Tags open as bold, italic, size,
        /// color and close in reverse, so they nest.
        /// </summary>
        public string Substring(int x)
        {
            if (x <= 0)
            {
                return "";
            }
            string start = "";
            string end = "";
            if (bold)
            {
                start += "<b>";
                end = "</b>" + end;
            }
            if (italic)
            {
                start += "<i>";
                end = "</i>" + end;
            }
            start += string.Format("<size={0}>", size);
            end = "</size>" + end;
            start += "<color=" + color + ">";
            end = "</color>" + end;
            return start + str.Substring(0, x) + end;
        }

        public int Length()
        {
            return str.Length;
        }

        public override string ToString()
        {
            return Substring(str.Length);
        }
    }
}
