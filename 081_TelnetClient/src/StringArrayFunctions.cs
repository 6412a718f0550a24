namespace TelnetClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class manages the values in a line. Has methods to retrieve, sort and split values into a table.
    /// </summary>
    public static class StringArrayFunctions
    {
        #region List functions
        /// <summary>
        /// Split a whole list into fragments, each fragment is added into a seperate list that is added into a bigger list.
        /// </summary>
        /// <param name="input">List that need splitting.</param>
        /// <param name="splitMarker">Starting line of a new list inside the old list.</param>
        /// <param name="check">Check condition</param>
        /// <returns>List that contains smaller lists of strings</returns>
        public static List<List<string>> Split(this List<string> input, string splitMarker, StringCheck check = StringCheck.Contains)
        {
            // Lines before the first marker form a section that is added when that first marker is
            // met, even if it is empty, so a list that opens with a marker yields an empty first
            // section.
            var result = new List<List<string>>();
            var section = new List<string>();

            foreach (var line in input)
            {
                if (LineCompare(line, splitMarker, check))
                {
                    // The section is added by reference before a new one is made, so later lines
                    // never leak into it.
                    result.Add(section);
                    section = new List<string>();
                }
                else
                {
                    section.Add(line);
                }
            }

            // Lines after the last marker form the last section, so a list with no marker is one
            // section; a list that ends with a marker adds no empty section after it.
            if (section.Count > 0)
            {
                result.Add(section);
            }

            return result;
        }

        /// <summary>
        /// Returns the remainder of the list from the first matching item.
        /// </summary>
        /// <param name="input">List of strings.</param>
        /// <param name="endMarker">String that need to be matched.</param>
        /// <param name="check">Check condition</param>
        /// <returns>Remainder of the list.</returns>
        public static List<string> SkipTo(this List<string> input, string endMarker, StringCheck check = StringCheck.Contains)
        {
            // When nothing matches, GetIndex returns input.Count, so the range below is empty
            // rather than out of bounds.
            int index = GetIndex(input, endMarker, check);

            return input.GetRange(index, input.Count - index);
        }

        /// <summary>
        /// Returns the list of strings found before the end marker.
        /// </summary>
        /// <param name="input">List of strings.</param>
        /// <param name="splitMarker">String that need to be matched.</param>
        /// <param name="check">Check condition</param>
        /// <returns>All strings ine the list upto the marker.</returns>
        public static List<string> RemoveFrom(this List<string> input, string splitMarker, StringCheck check = StringCheck.Contains)
        {
            // When nothing matches, the index equals input.Count and the whole list is returned.
            int index = GetIndex(input, splitMarker, check);

            return input.GetRange(0, index);
        }

        /// <summary>
        /// Find the first matching item.
        /// </summary>
        /// <param name="input">List of strings.</param>
        /// <param name="splitMarker">String that need to be matched.</param>
        /// <param name="check">Check condition</param>
        /// <returns>Index of matching item.</returns>
        private static int GetIndex(List<string> input, string splitMarker, StringCheck check)
        {
            // Starting at Count means "not found" still gives a valid end for GetRange, so SkipTo
            // and RemoveFrom need no special case.
            int endIndex = input.Count;

            for (int index = 0; index < input.Count; index++)
            {
                if (LineCompare(input[index], splitMarker, check))
                {
                    endIndex = index;
                    break;
                }
            }

            return endIndex;
        }

        /// <summary>
        /// Search for the first line containing the string. 
        /// </summary>
        /// <param name="input"></param>
        /// <param name="compare"></param>
        /// <param name="check"></param>
        /// <returns></returns>
        public static string FindLine(this List<string> input, string compare, StringCheck check = StringCheck.Contains)
        {
            // Returns null when no line matches, so callers must check before using the result.
            string result = null;

            foreach (string line in input)
            {
                if (LineCompare(line, compare, check))
                {
                    result = line;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Searches for the first occurense of a string with the match conditions.
        /// </summary>
        /// <param name="input">List of strings.</param>
        /// <param name="compare">String to be matched.</param>
        /// <param name="check">Way the match must be checked.</param>
        /// <returns>First item which matches with the conditions.</returns>
        public static int FindLineIndex(this List<string> input, string compare, StringCheck check = StringCheck.Contains)
        {
            // Stays at -1 when no line matches, unlike GetIndex, which returns Count.
            int length = -1;

            for (int index = 0; index < input.Count; index++)
            {
                if (LineCompare(input[index], compare, check))
                {
                    length = index;
                    break;
                }
            }

            return length;
        }

        /// <summary>
        /// Returns all items in a list that match the check.
        /// </summary>
        /// <param name="input">List of strings.</param> 
        /// <param name="compare">String to be matched.</param>
        /// <param name="check">Way the match must be checked.</param>
        /// <param name="trim">True if line must be trimmed before compare.</param>
        /// <param name="trimChar">Character to be trimmed if trim is true</param>
        /// <returns>List with items that are compliant.</returns>
        public static List<string> FindAllLines(this List<string> input, string compare, StringCheck check = StringCheck.Contains, bool trim = true, char trimChar = ' ')
        {
            var result = new List<string>();

            foreach (string line in input)
            {
                if (LineCompare(line, compare, check, trim, trimChar))
                {
                    result.Add(line);
                }
            }

            return result;
        }

        /// <summary>
        /// Compares two lines and returns the compare result.
        /// </summary>
        /// <param name="line">String that must be compared.</param>
        /// <param name="compare">String with which the other string must be compared.</param>
        /// <param name="check">How must the comparison be handled.</param>
        /// <param name="trimChar">Character to be trimmed if trim is true.</param>
        /// <param name="trim">True if line must be trimmed before compare.</param>
        /// <returns>True if lines match the comparison condition.</returns>
        public static bool LineCompare(string line, string compare, StringCheck check, bool trim = true, char trimChar = ' ')
        {
            // Trim runs before every check, so with StartsWith and EndsWith a leading or trailing
            // trimChar on the line is ignored. The compare string itself is never trimmed.
            if (trim) { line = line.Trim(trimChar); }
            bool result = false;

            // EqualTrim has no case here, so it always returns false.
            switch (check)
            {
                case StringCheck.Contains:
                    result = line.Contains(compare);
                    break;
                case StringCheck.Equal:
                    result = line.Equals(compare);
                    break;
                case StringCheck.StartsWith:
                    result = line.StartsWith(compare);
                    break;
                case StringCheck.EndsWith:
                    result = line.EndsWith(compare);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Formats a list of string to a single string.
        /// </summary>
        /// <typeparam name="T">Object in other form.</typeparam>
        /// <param name="input">List of objects.</param>
        /// <param name="between">Filler character between the items in the result string.</param>
        /// <returns>String containging all items of the list with a filler character in between.</returns>
        public static string ArrayToString<T>(this ICollection<T> input, string between = ", ")
        {
            var sb = new StringBuilder();

            // ElementAt walks non-list collections from the start on each call, so cost can grow
            // with the square of the count for large collections.
            for (int index = 0; index < input.Count; index++)
            {
                sb.Append(input.ElementAt(index));

                if (index < input.Count - 1)
                {
                    sb.Append(between);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Generates a list of unique items out of the given lists.
        /// </summary>
        /// <param name="mustHaves"></param>
        /// <param name="mustNotHaves"></param>
        /// <param name="detailsList"></param>
        /// <returns></returns>
        public static List<string> GenerateUniqueList(List<string> mustHaves, List<string> mustNotHaves, Dictionary<string, List<string>> detailsList)
        {
            // Order is kept: must-haves first, then must-not-haves, then dictionary keys, each
            // value added only once.
            var uniqueList = new List<string>();

            GenerateList(mustHaves, ref uniqueList);
            GenerateList(mustNotHaves, ref uniqueList);
            GenerateList(detailsList.Keys.ToList(), ref uniqueList);

            return uniqueList;
        }

        /// <summary>
        /// Adds item to the result list.
        /// </summary>
        /// <param name="lijst"></param>
        /// <param name="result"></param>
        public static void GenerateList(List<string> lijst, ref List<string> result)
        {
            foreach (string element in lijst)
            {
                // Contains is a linear scan, so building the list costs count times count.
                // Duplicates inside one source list are dropped too.
                if (!result.Contains(element))
                {
                    result.Add(element);
                }
            }
        }

        /// <summary>
        /// Generates a DataTable with the given output.
        /// 
        /// Output has a property : Value format and seperated by a ':' 
        /// 
        /// </summary>
        /// <param name="cmdResult">Output lines after a commads.</param>
        /// <param name="addSeperatorLines">Add the seperator lines from the tables to other sections too.</param>
        /// <returns>DataTable object with columns as the properties and rows as values.</returns>
        public static DataTable GetDataTableFromListOutput(List<string> cmdResult, bool addSeperatorLines = false)
        {
            // The queue is built before the count check, so an empty input returns an empty table
            // with no name.
            var outputQueue = new Queue<string>(cmdResult);
            DataTable result = new DataTable();

            if (cmdResult.Count > 0)
            {
                // Every line before the first separator line overwrites TableName, so only the
                // last such line is kept. Peek throws if no separator line is present.
                while (!IsSeparator(outputQueue.Peek()))
                {
                    result.TableName = outputQueue.Dequeue();
                }

                // Consumes the separator that closes the title block.
                outputQueue.Dequeue();

                if (addSeperatorLines)
                {
                    // Runs before sectioning, so the empty lines it inserts change where sections
                    // begin.
                    outputQueue = AddSeperatorLines(outputQueue);
                }

                var sections = SplitIntoSection(outputQueue);

                var lengths = new List<int>();
                var titles = new List<string>();
                // Only the first section sets the column order. Later sections can still add
                // columns further down.
                var firstSection = sections.FirstOrDefault();
                if (firstSection != null)
                {
                    var isAddHeaderWithLengths = true;
                    foreach (var line in firstSection)
                    {
                        if (line.Contains(":"))
                        {
                            // The column name is the text before the first colon, trimmed. A line
                            // such as "Name   : x" gives the column "Name".
                            var columnName = line.Substring(0, line.IndexOf(":")).Trim();
                            result.Columns.Add(columnName);

                        }
                        else
                        {
                            // Only the first line without a colon is treated as a fixed-width
                            // header. Its widths and titles feed AddRowData for every row.
                            if (isAddHeaderWithLengths)
                            {
                                result.Columns.AddRange(GetColumsFromLine(line, lengths, titles).ToArray());
                                isAddHeaderWithLengths = false;
                            }
                        }
                    }
                }

                foreach (List<string> section in sections)
                {
                    var row = result.NewRow();

                    foreach (string line in section)
                    {
                        if (line.Contains(":"))
                        {
                            // The split is on ": " with a space, so a value with another ": "
                            // gives more than two parts and that line is skipped. "Port: 22" gives
                            // column "Port" and value "22".
                            var valueLine = Regex.Split(line, ": ");
                            if (valueLine.Count() == 2)
                            {
                                var columnName = valueLine[0].Trim();
                                // A column first seen in a later section is added here. Earlier
                                // rows keep DBNull in it.
                                if (!result.Columns.Contains(columnName)) result.Columns.Add(columnName);
                                row[columnName] = valueLine[1].Trim();
                            }
                        }
                        else
                        {
                            // Lines without a colon are cut by the header widths. When no header
                            // was found the width list is empty and nothing is added.
                            AddRowData(line, lengths, titles, row);
                        }
                    }

                    // Every section becomes a row, even when none of its lines gave a value.
                    result.Rows.Add(row);
                }
            }

            return result;
        }

        /// <summary>
        /// Cuts the line into fixed-width cells from left to right using the widths from
        /// GetColumsFromLine. With widths 6 and 4, the line "eth0  up" gives "eth0" and "up".
        /// </summary>
        public static void AddRowData(string line, List<int> length, List<string> title, DataRow row)
        {
            for (var seperator = 0; seperator < length.Count; seperator++)
            {
                // A line shorter than the width takes what is left, so trailing cells come out
                // empty instead of throwing.
                var takeLength = line.Length < length[seperator] ? line.Length : length[seperator];
                // A cell equal to its column title means the header line repeats, so the rest of
                // that line is skipped.
                if (line.Substring(0, takeLength).Trim().Equals(title[seperator])) break;

                row[title[seperator]] = line.Substring(0, takeLength).Trim();
                line = line.Substring(takeLength, line.Length - takeLength);
            }
        }

        /// <summary>
        /// Same cutting as the DataRow overload, but each cell becomes "title : value" text.
        /// </summary>
        public static void AddRowData(string line, List<int> length, List<string> title, List<string> result)
        {
            for (var seperator = 0; seperator < length.Count; seperator++)
            {
                var takeLength = line.Length < length[seperator] ? line.Length : length[seperator];
                if (line.Substring(0, takeLength).Trim().Equals(title[seperator])) break;

                result.Add($"{title[seperator]} : {line.Substring(0, takeLength).Trim()}");
                line = line.Substring(takeLength, line.Length - takeLength);
            }
        }

        /// <summary>
        /// A column starts where a non-space follows a space. Each width runs from one start to the
        /// next, so it includes the gap. "Name  Id" gives "Name" with width 6 and "Id" with width
        /// 2.
        /// </summary>
        public static List<DataColumn> GetColumsFromLine(string line, List<int> lengths, List<string> titles)
        {
            var columns = new List<DataColumn>();
            // Set to a non-space so that a leading non-space at index 0 does not start a column of
            // width 0.
            var previous = 'a';
            var start = 0;
            var length = 0;

            for (int index = 0; index < line.Length; index++)
            {
                var current = line[index];
                // The last character closes the final column. The +1 on the next line counts that
                // character, because the loop increment has not happened yet.
                if ((current != ' ' && previous == ' ') || index == line.Length - 1)
                {
                    length += (index == line.Length - 1) ? 1 : 0;
                    var currColumn = line.Substring(start, length).Trim();
                    columns.Add(new DataColumn(currColumn));
                    titles.Add(currColumn);
                    lengths.Add(length);
                    // Widths and titles are appended to the caller's lists, so lists passed in
                    // non-empty get mixed with old entries.
                    start = index;
                    length = 0;
                }
                previous = current;
                length++;
            }

            return columns;
        }

        /// <summary>
        /// The first line is taken as the repeating separator. An empty line is put before each
        /// later copy of it so that SplitIntoSection sees a break there. Dequeue throws on an empty
        /// queue.
        /// </summary>
        private static Queue<string> AddSeperatorLines(Queue<string> lines)
        {
            var result = new Queue<string>();

            var seperatorLine = lines.Dequeue();
            var previousLine = string.Empty;

            result.Enqueue(seperatorLine);

            while (lines.Count > 0)
            {

                var currentLine = lines.Dequeue();

                // previousLine starts empty, so no blank is put before a separator that comes
                // right after the first one.
                if (currentLine.Equals(seperatorLine) && !string.IsNullOrEmpty(previousLine))
                {
                    result.Enqueue(string.Empty);
                }

                result.Enqueue(currentLine);

                previousLine = currentLine;
            }

            return result;
        }

        /// <summary>
        /// The trailing section is kept only when it has at least as many lines as the first
        /// section, so a partial last block is dropped. With no earlier section it is always
        /// dropped.
        /// </summary>
        private static bool IsValid(IEnumerable<List<string>> sections, List<string> currentSection)
        {
            var firstSection = sections.FirstOrDefault();
            return firstSection != null && !(firstSection.Count > currentSection.Count);
        }

        /// <summary>
        ///  
        /// Generates a DataTable from the output of a command.
        /// 
        /// Output is seperated by two lines which consist of multiple strips '--------------------'
        /// First line are titles for the columns.
        /// </summary>
        /// <param name="cmdResult">Output lines after a commads.</param>
        /// <returns>DataTable object with columns as the titles of the table and rows as values.</returns>
        public static DataTable GetDataTableFromTableOutput(List<string> cmdResult)
        {
            // Unlike GetDataTableFromListOutput there is no empty check, so Peek throws on empty
            // input or when no separator line exists.
            var outputQueue = new Queue<string>(cmdResult);
            DataTable result = new DataTable();

            while (!IsSeparator(outputQueue.Peek()))
            {
                result.TableName = outputQueue.Dequeue();
            }

            outputQueue.Dequeue();

            string line = string.Empty;
            int titleLines = 0;
            // A header may wrap over several lines. The lines are joined, and the count is used
            // later to join the same number of lines for each data row.
            while (!IsSeparator(outputQueue.Peek()))
            {
                line += outputQueue.Dequeue();
                titleLines++;
            }
            string seperators = string.Empty;
            for (int i = 0; i < titleLines; i++)
            {
                // The separator block is expected to have as many lines as the header.
                seperators += outputQueue.Dequeue().TrimStart();
            }
            // Turns "-  " into "-- " over and over, so a dash run also takes the padding after it
            // but one space still splits columns. "--  --" becomes "--- --".
            while (seperators.Contains("-  "))
            {
                seperators = seperators.Replace("-  ", "-- ");
            }

            List<int> seperatorLengths = new List<int>();

            int actualLength = 0;
            for (int index = 0; index < seperators.Length; index++)
            {
                var c = seperators[index];
                actualLength++;

                // Each width includes the space that ends it, and the last width ends at the final
                // character. "--- --" gives widths 4 and 2.
                if (c == ' ' || index == seperators.Length - 1)
                {
                    seperatorLengths.Add(actualLength);
                    actualLength = 0;
                }
            }

            // Handles first line for the header of the columns.
            var workline = line;
            foreach (int length in seperatorLengths)
            {
                // Widths are taken from the joined header left to right. A short header gives
                // empty trailing names, and Columns.Add throws on a repeated name.
                var takeLength = length < workline.Length ? length : workline.Length;
                result.Columns.Add(workline.Substring(0, takeLength).Trim());
                workline = workline.Substring(takeLength);
            }

            // Leftover lines fewer than titleLines are dropped. The titleLines check stops an
            // endless loop when no header lines came before the separator.
            while (outputQueue.Count >= titleLines && titleLines > 0)
            {

                var lineString = string.Empty;
                for (var index = 0; index < titleLines; index++)
                {
                    lineString += outputQueue.Dequeue();
                }

                // A group of blank lines makes no row.
                if (lineString.Length > 0)
                {
                    //Handle the data of the table
                    var dataRow = result.NewRow();
                    for (var seperatorIndex = 0; seperatorIndex < seperatorLengths.Count; seperatorIndex++)
                    {
                        var seperator = seperatorLengths[seperatorIndex];
                        var takeLength = seperator < lineString.Length ? seperator : lineString.Length;
                        // Only trailing spaces are cut, so leading alignment inside a cell is
                        // kept.
                        dataRow[result.Columns[seperatorIndex]] = lineString.Substring(0, takeLength).TrimEnd(' ');
                        lineString = lineString.Substring(takeLength);
                    }

                    result.Rows.Add(dataRow);
                }
            }

            return result;
        }

        /// <summary>
        /// An empty or all-blank line also counts as a separator, because All is true for no
        /// characters and spaces match. Callers that split on separators therefore also split on
        /// blank lines.
        /// </summary>
        public static bool IsSeparator(string line, string seperatorLine = "")
        {
            if (!string.IsNullOrEmpty(seperatorLine) && line.Contains(seperatorLine))
                return true;
            return line.All((c) => { return c == ' ' || c == '-'; });
        }

        public static DataTable MergeDatatables(DataTable dataTable1, string keyTable1, DataTable dataTable2, string keyTable2)
        {
            // Returns null when either key column is missing, so callers must check for null.
            DataTable result = null;

            if (dataTable1.Columns.Contains(keyTable1) && dataTable2.Columns.Contains(keyTable2))
            {
                result = new DataTable();

                InsertColumns(dataTable1, result);
                // Columns that share a name are added once. Values from the second table overwrite
                // the matching columns of the first table's rows.
                InsertColumns(dataTable2, result);

                foreach (DataRow row in dataTable1.Rows)
                {
                    // The first table's columns come first in the result, so ItemArray lines up by
                    // position.
                    result.Rows.Add(row.ItemArray);
                }

                MergeRows(dataTable2, keyTable2, result, keyTable1);
            }


            return result;
        }

        private static void MergeRows(DataTable dataTable, string key, DataTable result, string resultKey)
        {
            // Keys are compared as text. If several rows of the second table match, the last one
            // wins, and rows with no match stay unchanged.
            for (int index = 0; index < result.Rows.Count; index++)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (result.Rows[index][resultKey].ToString() == row[key].ToString())
                    {
                        InsertRow(result.Rows[index], row);
                    }
                }
            }
        }

        private static void InsertRow(DataRow dataRow, DataRow row)
        {
            // Writes by column name, so every column of the source must exist in the target.
            // InsertColumns makes sure of this.
            foreach (object column in row.Table.Columns)
            {
                dataRow[column.ToString()] = row[column.ToString()];
            }
        }

        private static void InsertColumns(DataTable source, DataTable target)
        {
            foreach (object column in source.Columns)
            {
                if (!target.Columns.Contains(column.ToString()))
                {
                    target.Columns.Add(column.ToString());
                }
            }
        }

        /// <summary>
        /// An empty columnValue means every column is listed as "column.value". Otherwise only that
        /// column is listed, and its "column." prefix is removed. A column "Admin State" with value
        /// "up, down" gives "adminstate.up-down".
        /// </summary>
        public static List<string> GenerateCheckList(DataRow row, string columnValue = "")
        {
            var rowsList = new List<string>();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (columnValue.Equals(column.ColumnName) || string.IsNullOrEmpty(columnValue))
                {
                    var item = $"{column.Clean()}.{row[column].ToString().Trim().Replace(", ", "-").Replace(" ", "_")}";

                    while (item.Contains("__")) item = Regex.Replace(item, "__", "_");

                    var checkKey = string.IsNullOrEmpty(columnValue) ? item : item.Replace($"{columnValue.Clean()}.", string.Empty);

                    rowsList.Add(checkKey);
                }
            }

            return rowsList;
        }

        /// <summary>
        /// Removes spaces and lowercases with the current culture. A null input throws.
        /// </summary>
        public static string Clean(this object input)
        {
            return input.ToString().Replace(" ", string.Empty).ToLower();
        }
        #endregion

        #region String Arrays

        #region Public methods
        /// <summary>
        /// Remove the 1th - 2th line if this is not a table header but a parameter header. This line only contains a title.
        /// Example (VRM allows:)
        /// </summary>
        /// <param name="inputList"></param>
        /// <returns></returns>
        public static List<string> RemoveEmptyHeaderLines(List<string> inputList)
        {
            // Keeps only the last line before the first line that holds "--", and drops the ones
            // before it. Peek throws if no line holds "--".
            Queue<string> lstQueue = new Queue<string>(inputList);
            string headerString = string.Empty;
            while (!lstQueue.Peek().Contains("--")) headerString = lstQueue.Dequeue();
            inputList = new List<string>() { headerString };
            inputList.AddRange(lstQueue.ToList());
            return inputList;
        }

        /// <summary>
        /// Generic replace function, to clean the output of some items.
        /// </summary>
        /// <param name="pattern">String to be replaced</param>
        /// <param name="replacement">String acting as the replacement</param>
        /// <returns>A list of string objects</returns>
        public static List<string> ReplaceInList(List<string> inputList, string pattern, string replacement)
        {
            var result = new List<string>();

            for (var index = 0; index < inputList.Count; index++)
            {
                // The pattern is a regular expression, so special characters in it must be escaped
                // by the caller.
                result.Add(Regex.Replace(inputList[index], pattern, replacement));
            }

            return result;
        }

        /// <summary>
        /// Generic replace function, to clean the output of some items.
        /// </summary>
        /// <param name="pattern">String to be replaced</param>
        /// <param name="replacement">String acting as the replacement</param>
        /// <param name="oddeven">
        /// 1 if odd values,
        /// 2 if even values
        /// </param>
        /// <returns>A list of string objects</returns>
        public static List<string> ReplaceInList(List<string> inputList, string pattern, string replacement, byte oddeven)
        {
            // Only lines that contain the pattern move the counter, which starts at 1. oddeven 1
            // changes the 1st, 3rd... matching lines, and 0 changes the 2nd, 4th.... A value of 2
            // never matches, because cnt % 2 is only 0 or 1.
            var result = new List<string>();

            int cnt = 1;
            foreach (var item in inputList)
            {
                var tmpItem = item;
                var match = (cnt % 2) == oddeven;
                // The check is a plain-text Contains, but the replace treats the pattern as a
                // regular expression.
                if (tmpItem.Contains(pattern))
                {
                    tmpItem = match ? Regex.Replace(item, pattern, replacement) : tmpItem;
                    cnt++;
                }

                result.Add(tmpItem);
            }

            return result;
        }


        /// <summary>
        /// Removes all lines which match with the parameters.
        /// </summary>
        /// <param name="inputList">Input list.</param>
        /// <param name="pattern">Removal pattern.</param>
        /// <param name="check">Check condition</param>
        /// <returns>Cleaned list.</returns>
        public static List<string> RemoveInList(List<string> inputList, string pattern, StringCheck check = StringCheck.Equal)
        {
            var itemsRemoved = new List<string>();
            for (int index = 0; index < inputList.Count; index++)
            {
                // Keeps the lines that do not match, so the result holds what remains and not what
                // was removed.
                if (!LineCompare(inputList[index], pattern, check))
                {
                    itemsRemoved.Add(inputList[index]);
                }
            }

            return itemsRemoved;
        }

        /// <summary>
        /// Removes all white spaces at the end and at the beginning.
        /// </summary>
        /// <param name="inputList">Input list.</param>
        /// <returns>Cleaned list.</returns>
        public static List<string> TrimList(List<string> inputList)
        {
            var result = new List<string>();
            foreach (var item in inputList)
            {
                result.Add(item.Trim());
            }

            return result;

        }

        /// <summary>
        /// Checks to see if the values in the list are 0 or not. Changes the value in the list to 0 or nZ (0 or not-zero).
        /// </summary>
        /// <param name="measTable">Table with the performance manangement results.</param>
        /// <param name="columnKeys">Columns which contains the 0 or non-zero values.</param>
        public static void ChangeNumbersIntoZero_NonZero(DataTable measTable, List<string> columnKeys)
        {
            DataRowCollection rows = measTable.Rows;
            for (var index = 0; index < rows.Count; index++)
            {
                foreach (var column in columnKeys)
                {
                    // Values must convert to Int32, so an empty or non-numeric cell throws. DBNull
                    // converts to 0 and becomes "z".
                    measTable.Rows[index][column] = Convert.ToInt32(rows[index][column]) == 0 ? "z" : "nz";
                }
            }
        }

        /// <summary>
        /// Joins two lines in a single line by checking for the seperator ',' pattern. If the lines contain this seperator then join them under one single line.
        /// </summary>
        /// <param name="inputList"></param>
        /// <param name="startLine"></param>
        /// <returns></returns>
        public static List<string> ReformListToSingleLine(List<string> inputList, string startLine)
        {
            var result = new List<string>();

            for (int sectionIndex = 0; sectionIndex < inputList.Count; sectionIndex++)
            {

                if (inputList[sectionIndex].Contains(startLine))
                {
                    // CreateLine moves the index past the lines it joined. The decrement undoes
                    // the loop's own step so the next line is not skipped.
                    result.Add(CreateLine(inputList, ref sectionIndex));
                    sectionIndex--;
                }
                else
                {
                    result.Add(inputList[sectionIndex]);
                }
            }

            return result;
        }

        private static string CreateLine(List<string> inputList, ref int index)
        {
            // The start line keeps its inner spaces. Comma separators become dashes.
            string line = inputList[index++].Trim().Replace(" , ", "-").Replace(", ", "-");

            // Following lines that hold a comma but no colon are joined in with all spaces
            // removed. The first line with a colon, or without a comma, ends the join.
            while (index < inputList.Count && (inputList[index].Contains(",") && !inputList[index].Contains(":")))
            {
                line += inputList[index].Trim().Replace(" ", string.Empty).Replace(",", "-");
                index++;
            }

            return line;
        }

        /// <summary>
        /// If some strings in the list contains the lineMarker, then a split of the line is done.
        /// All other items are just added to the list.
        /// </summary>
        /// <param name="inputList"></param>
        /// <param name="lineMarker"></param>
        /// <param name="splitter"></param>
        /// <returns></returns>
        public static List<string> SplitLine(List<string> inputList, string lineMarker, string splitter)
        {
            var result = new List<string>();

            foreach (var line in inputList)
            {
                if (!line.Contains(lineMarker))
                {
                    result.Add(line);
                }
                else
                {
                    // The splitter is a regular expression. Empty pieces are dropped and the rest
                    // are trimmed.
                    var splittedPart = Regex.Split(line, splitter);
                    result.AddRange(RemoveEmptyLines(new Queue<string>(splittedPart)));
                }
            }

            return result;
        }

        public static List<string> AddHeaderLine(List<string> inputList, string headerLine)
        {
            var result = new List<string>();
            // The result of this call is thrown away, so the whole input list is still walked
            // below.
            SkipTo(inputList, "sho", StringCheck.Contains);

            foreach (var line in inputList)
            {
                result.Add(line);

                if (line.Contains("sho"))
                {
                    result.Add(headerLine);
                    // A dashed line after each header puts a separator under the inserted header.
                    result.Add("------------------------");
                }
            }

            return result;
        }

        public static List<string> InsertEmptyLineBefore(List<string> cmdResult, string line, string insert = "")
        {

            var result = new List<string>();

            foreach (var resultLine in cmdResult)
            {
                if (resultLine.Contains(line)) result.Add(insert);
                result.Add(resultLine);
            }

            return result;
        }

        public static List<string> RemoveLineBefore(List<string> cmdResult, string line)
        {
            var result = new List<string>();

            if (cmdResult.Count > 1)
            {
                var previousLine = cmdResult[0];

                for (var index = 1; index < cmdResult.Count; index++)
                {
                    var resultLine = cmdResult[index];
                    if (!resultLine.Contains(line))
                    {
                        // A line is dropped when the next line contains the marker. The last line
                        // is always kept, and a list with one line returns empty.
                        result.Add(previousLine);
                    }
                    previousLine = resultLine;
                }
                result.Add(previousLine);
            }

            return result;
        }


        public static void RemoveLineAfter(List<string> cmdResult, string line)
        {
            // IndexOf is an exact match. When the line is not found it returns -1, and nothing is
            // removed.
            var index = cmdResult.IndexOf(line) + 1;
            if (index > 0 && index < cmdResult.Count) cmdResult.RemoveAt(index);
        }

        public static List<string> RemoveEmptyLines(Queue<string> queue)
        {
            var removed = new List<String>();

            while (queue.Count > 0)
            {
                var element = queue.Dequeue();
                // Only null or empty entries are dropped. Lines of spaces pass and come out as
                // empty strings after Trim.
                if (!string.IsNullOrEmpty(element)) removed.Add(element.Trim());
            }

            return removed;
        }

        public static List<string> SplitsLinesWithMultipleArguments(Queue<string> queue, string seperator)
        {
            var result = new List<string>();
            // Stops at a line equal to "melremex#", which is left in the queue for the caller.
            while (queue.Count > 0 && !queue.Peek().Equals("melremex#"))
            {
                string cmdLine = queue.Dequeue();

                if (Regex.Matches(cmdLine, seperator).Count >= 2)
                {
                    // Lines with two or more separator matches are split on runs of four spaces.
                    var splittedLines = Regex.Split(cmdLine, @"    ");
                    result.AddRange(from splitLine in splittedLines select splitLine.Trim());

                }
                else
                {
                    result.Add(cmdLine);
                }
            }

            return result;
        }

        public static List<string> HandleTimeSinceString(List<string> cmdResult)
        {
            var timeCount = CountTimeSince(cmdResult);

            // With an odd count, the odd occurrences get the "History" prefix. With an even count,
            // the even ones do. Byte 0 means even and 1 means odd in ReplaceInList.
            cmdResult = ReplaceInList(cmdResult, "Time since created     : ", "History Time since created     : ", (byte)(timeCount % 2));
            // Uses the count of "created" lines to choose the parity for the "up" lines too.
            cmdResult = ReplaceInList(cmdResult, "Time since up          : ", "History Time since up          : ", (byte)(timeCount % 2));

            return cmdResult;
        }

        private static int CountTimeSince(List<string> cmdResult)
        {
            var counter = 0;

            foreach (var line in cmdResult)
            {
                if (line.Contains("Time since created     : "))
                {
                    counter++;
                }
            }
            return counter;
        }

        public static List<List<string>> SplitIntoSection(Queue<string> outputQueue)
        {
            var sections = new List<List<string>>();
            var section = new List<string>();
            while (outputQueue.Count > 0)
            {
                var line = outputQueue.Dequeue();
                if (!IsSeparator(line))
                {
                    // NUL characters from the session stream are removed before storing.
                    section.Add(line.Replace("\0", ""));
                }
                else
                {
                    // Runs of separators do not make empty sections.
                    if (section.Count > 0) sections.Add(section);
                    section = new List<string>();
                }
            }

            if (IsValid(sections, section))
                sections.Add(section);

            return sections;
        }

        public static List<string> AddEndLine(List<string> cmdResult)
        {
            // Adds a prompt-like end line when the output does not already end in one, so readers
            // that stop at "melremex#" find an end.
            if (cmdResult.Count > 0 && !cmdResult[cmdResult.Count - 1].Contains("#"))
            {
                cmdResult.Add(string.Empty);
                cmdResult.Add("melremex#");
            }

            return cmdResult;
        }

        public static void ChangeCellValueInto(DataTable dataTable, string oldValue, string newValue)
        {
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                var currentValue = dataTable.Rows[row];
                foreach (var c in dataTable.Columns)
                {
                    var columnName = c.ToString();

                    // Compares the cell as text, so DBNull matches an empty oldValue.
                    if (currentValue[columnName].ToString().Equals(oldValue))
                    {
                        dataTable.Rows[row][columnName] = newValue;
                    }
                }
            }
        }

        public static void ChangeColumnNameInto(DataTable dataTable, string oldColName, string newColName)
        {
            var columns = dataTable.Columns;
            for (int index = 0; index < columns.Count; index++)
            {

                if (columns[index].ColumnName.Equals(oldColName))
                {
                    columns[index].ColumnName = newColName;
                }
            }
        }

        public static List<string> GenerateMeasDictionnary(DataTable measTable, string keyColumn, string keyValue, string valueColumn)
        {
            List<string> measurementlist = new List<string>();

            foreach (DataRow row in measTable.Rows)
            {
                // When several rows match, the last one wins. With no match the list is empty.
                if (row[keyColumn].ToString().Equals(keyValue))
                {
                    // The value is split on dashes, which undoes the comma-to-dash joining done in
                    // CreateLine.
                    measurementlist = Regex.Split(row[valueColumn].ToString(), "-").ToList();
                }
            }

            return measurementlist;
        }


        /// <summary>
        /// Combine some strings. This causes that some list with a lot of attributes looks better, whithIt causes that some list with a lot 
        /// </summary>
        /// <param name="cmdResult"></param>
        /// <param name="startLine"></param>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public static List<string> CombineThisLineAndNext(List<string> cmdResult, string startLine, string coupler = "")
        {

            var result = new List<string>();
            var outputQueue = new Queue<string>(cmdResult);
            while (outputQueue.Count > 0)
            {
                string currLine = outputQueue.Dequeue();
                // If the start line is the last line, it is kept as it is.
                if (currLine.Contains(startLine) && outputQueue.Count > 0) currLine = $"{currLine}{coupler}{outputQueue.Dequeue()}";
                result.Add(currLine);
            }

            return result;
        }

        #endregion

        #region Private methods
        public static string GetSpacestoInsert(int colWidth, int maxColWidth, string addfiller = " ")
        {
            string filler = " ";
            // Returns one space plus one filler for each step from colWidth up to maxColWidth,
            // plus one more. Width 3 with maximum 14 gives 13 characters. When colWidth is over
            // maxColWidth, only the single space is returned.
            for (int index = 0; index < maxColWidth - colWidth + 1; index++)
            {
                filler = $"{filler}{addfiller}";
            }

            return filler;
        }

        public static string GenerateStripes(int len)
        {
            string line = string.Empty;
            // Produces len minus 1 dashes, which leaves room for the space CreateHeaderSeperator
            // adds after each one.
            for (var i = 1; i < len; i++) line = $"{line}{"-"}";

            return line;
        }

        public static List<string> RemoveTablesFromList(List<string> cmdResult, string colNamesLine, List<string> tables)
        {
            var result = new List<string>();
            var queue = new Queue<string>(cmdResult);
            var colNames = string.Empty;

            while (queue.Count > 0)
            {
                var line = queue.Dequeue();

                HandleTableLines(colNamesLine, tables, line, queue, result, ref colNames);
            }

            // The header line is put first. It stays empty when no table header was found.
            tables.Insert(0, colNames);

            return result;
        }

        private static void HandleTableLines(string colNamesLine, List<string> tables, string line, Queue<string> queue, List<string> result, ref string colNames)
        {
            if (line.Contains(colNamesLine))
            {
                colNames = line;
                // Lines up to the next separator go into the tables list. That separator stays in
                // the queue and is then copied to the result.
                tables.AddRange(GetValue(queue));
                tables.Add("---------------------------");
                return;
            }
            result.Add(line);
        }

        private static List<string> GetValue(Queue<string> queue)
        {
            var result = new List<string>();

            while (queue.Count > 0 && !IsSeparator(queue.Peek()))
            {
                result.Add(queue.Dequeue());
            }

            return result;
        }

        public static List<string> HandleSubTables(List<string> subtables, DataTable dataTable, string col)
        {
            var result = new List<string>();
            var dataRowCollection = dataTable.Rows;

            var subTableQueue = new Queue<string>(subtables);
            // The first line must be the column header that RemoveTablesFromList put in. Dequeue
            // throws on an empty list.
            var colNames = subTableQueue.Dequeue();

            List<List<string>> subTables = SplitIntoSection(subTableQueue);

            for (var index = 0; index < subTables.Count; index++)
            {
                List<string> section = subTables[index];
                // Sections match table rows by position, so a table with fewer rows than sections
                // throws.
                var gidValue = dataRowCollection[index][col].ToString();
                result.AddRange(AddNewTableLines(section, gidValue));
                result.Add("---------------------------");
            }

            var colWidth = col.Length;

            // The header is padded to the same width as the data lines, so the columns line up.
            var line = $"{col}{GetSpacestoInsert(colWidth, 14)}{colNames}";
            result.Insert(0, line);

            return result;
        }

        private static List<string> AddNewTableLines(List<string> section, string item)
        {
            var colWidth = item.Length;
            var sectionLines = new List<string>();

            for (var index = 0; index < section.Count; index++)
            {
                var content = section[index];
                sectionLines.Add($"{item}{GetSpacestoInsert(colWidth, 14)}{content}");
            }

            return sectionLines;
        }

        public static string CreateHeaderSeperator(string header)
        {
            string line = string.Empty;

            // Each width covers a header word plus its gap, so stripes of width minus one, plus a
            // space, line up with the header.
            foreach (var length in GetLengths(header))
            {
                line = $"{line}{GenerateStripes(length)}";
                line = $"{line}{" "}";
            }

            return line;
        }

        public static List<int> GetLengths(string header)
        {
            var previous = 'a';
            var length = 0;
            var listOfLengths = new List<int>();

            for (int i = 0; i < header.Length; i++)
            {
                var current = header[i];

                // Same column-start rule as GetColumsFromLine, but only the widths are returned.
                if ((current != ' ' && previous == ' ') || i == header.Length - 1)
                {
                    length += (i == header.Length - 1) ? 1 : 0;
                    listOfLengths.Add(length);
                    length = 0;
                }
                previous = current;
                length++;
            }

            return listOfLengths;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// The different ways you can compare the values.
    /// </summary>
    public enum StringCheck
    {
        /// <summary>
        /// Check if string equals a string
        /// </summary>
        Equal,
        /// <summary>
        /// Check if string equals a string and both strings were trimmed
        /// </summary>
        EqualTrim,
        /// <summary>
        /// Checks if string starts with a string. 
        /// </summary>
        StartsWith,
        /// <summary>
        /// Checks if string ands with a string.
        /// </summary>
        EndsWith,
        /// <summary>
        /// Check if the string contains a string.
        /// </summary>
        Contains
    }
}
