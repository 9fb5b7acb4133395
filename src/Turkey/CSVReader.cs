/*
 * Splits CSV text into a grid indexed [column, row]. The text is split into lines on the platform
 * newline, each line is split with a regex that understands quoted fields, and doubled quotes are
 * collapsed to one.
 */
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using static System.Linq.Enumerable;
using static System.Text.RegularExpressions.Regex;

namespace Turkey {
public class CSVReader {
 public static string [,] SplitCsvGrid(string csvText)
     {
         string[] lines = Regex.Split(csvText, System.Environment.NewLine);
         int width = 0;
         for (var i = 0; i < lines.Length; i++)
         {
             string[] row = SplitCsvLine(lines[i]);
             width = Mathf.Max(width, row.Length);
         }
 
         // Width comes from the longest row. The extra row past lines.Length stays null, as do the
         // cells past the end of a shorter row.
         string[,] outputGrid = new string[width, lines.Length+1];
         for (int y = 0; y < lines.Length; y++)
         {
             string[] row = SplitCsvLine(lines[y]);
             for (int x = 0; x < row.Length; x++)
             {
                 outputGrid[x,y] = row[x];
                 outputGrid[x,y] = outputGrid[x,y].Replace("\"\"", "\"");
             }
         }
         return outputGrid;
     }
 
     public static string[] SplitCsvLine(string line)
     {
         return (from Match m in Regex.Matches(line,
@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
RegexOptions.ExplicitCapture)
                 select m.Groups[1].Value).ToArray();
     }
}
}
