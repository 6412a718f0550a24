// Stands in for the export side of DevExpress.XtraPrinting (the printing system's export to PDF, CSV, DOCX, text,
// HTML, XLS and XLSX): a report's data source is laid out as plain rows and written in each format. A row
// object's readable public properties are its columns (a nested object's by dotted name, a list of plain
// values as one comma-joined cell); a list of row objects follows its row as a detail table one level in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;

namespace DevExpress.XtraPrinting
{
    /// <summary>One line of a report's data: its detail level, whether it names columns, and its cells.</summary>
    internal sealed class ExportRow
    {
        public int Level;
        public bool IsHeader;
        public string[] Cells;
    }

    internal static class ReportExport
    {
        private const int MaxDepth = 3;
        private const int PdfPageLines = 78;
        private const int PdfLineLength = 108;

        /// <summary>The rows of a data source: a list of row objects, or one object.</summary>
        public static List<ExportRow> Rows(object dataSource)
        {
            var rows = new List<ExportRow>();
            if (dataSource != null)
            {
                AddTable(rows, IsList(dataSource.GetType()) ? (IEnumerable)dataSource : new[] { dataSource }, 0, "");
            }
            return rows;
        }

        private static void AddTable(List<ExportRow> rows, IEnumerable items, int level, string prefix)
        {
            Type shown = null;
            var columns = new List<KeyValuePair<string, Func<object, object>>>();
            var details = new List<PropertyInfo>();
            foreach (var item in items)
            {
                if (item == null)
                {
                    continue;
                }
                var type = item.GetType();
                if (IsPlain(type))
                {
                    rows.Add(new ExportRow { Level = level, Cells = new[] { Text(item) } });
                    continue;
                }
                if (type != shown)
                {
                    // A header row each time the row type changes.
                    shown = type;
                    columns.Clear();
                    AddColumns(columns, type, "", x => x, 0);
                    details = Properties(type).Where(p => IsList(p.PropertyType) && !IsPlain(ElementType(p.PropertyType))).ToList();
                    rows.Add(new ExportRow { Level = level, IsHeader = true, Cells = columns.Select(c => prefix + c.Key).ToArray() });
                }
                rows.Add(new ExportRow { Level = level, Cells = columns.Select(c => Text(c.Value(item))).ToArray() });
                foreach (var detail in details)
                {
                    var list = detail.GetValue(item, null) as IEnumerable;
                    if (list != null && level < MaxDepth)
                    {
                        AddTable(rows, list, level + 1, prefix + detail.Name + ".");
                    }
                }
            }
        }

        private static void AddColumns(List<KeyValuePair<string, Func<object, object>>> columns, Type type, string prefix,
            Func<object, object> owner, int depth)
        {
            foreach (var property in Properties(type))
            {
                Func<object, object> get = row =>
                {
                    var value = owner(row);
                    return value == null ? null : property.GetValue(value, null);
                };
                if (IsPlain(property.PropertyType) || IsList(property.PropertyType) && IsPlain(ElementType(property.PropertyType)))
                {
                    columns.Add(new KeyValuePair<string, Func<object, object>>(prefix + property.Name, get));
                }
                else if (!IsList(property.PropertyType) && depth < MaxDepth)
                {
                    AddColumns(columns, property.PropertyType, prefix + property.Name + ".", get, depth + 1);
                }
            }
        }

        private static IEnumerable<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
        }

        private static bool IsPlain(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static bool IsList(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static Type ElementType(Type listType)
        {
            var enumerable = listType.GetInterfaces().Concat(new[] { listType })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
        }

        private static string Text(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is IEnumerable)
            {
                return string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Text));
            }
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
        }

        /// <summary>CSV (separator ",", cells quoted where needed) or text (separator tab); detail rows start one empty cell further in per level.</summary>
        public static void WriteSeparated(string path, string separator, List<ExportRow> rows)
        {
            var text = new StringBuilder();
            foreach (var row in rows)
            {
                var cells = Enumerable.Repeat(string.Empty, row.Level).Concat(row.Cells.Select(c => separator == "," ? CsvCell(c) : TextCell(c)));
                text.Append(string.Join(separator, cells)).Append("\r\n");
            }
            File.WriteAllText(path, text.ToString());
        }

        private static string CsvCell(string cell)
        {
            return cell.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? cell : "\"" + cell.Replace("\"", "\"\"") + "\"";
        }

        private static string TextCell(string cell)
        {
            return cell.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        public static void WriteHtml(string path, string title, List<ExportRow> rows)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>");
            html.Append(WebUtility.HtmlEncode(title)).Append("</title></head>\n<body><h1>").Append(WebUtility.HtmlEncode(title))
                .Append("</h1>\n<table border=\"1\">\n");
            foreach (var row in rows)
            {
                var tag = row.IsHeader ? "th" : "td";
                html.Append("<tr>").Append(string.Concat(Enumerable.Repeat("<td></td>", row.Level)));
                foreach (var cell in row.Cells)
                {
                    html.Append('<').Append(tag).Append('>').Append(WebUtility.HtmlEncode(cell)).Append("</").Append(tag).Append('>');
                }
                html.Append("</tr>\n");
            }
            File.WriteAllText(path, html.Append("</table></body></html>\n").ToString());
        }

        /// <summary>XLS as an XML Spreadsheet 2003 workbook, which spreadsheet programs open as .xls.</summary>
        public static void WriteXls(string path, string title, List<ExportRow> rows)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\"?>\n<?mso-application progid=\"Excel.Sheet\"?>\n");
            xml.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n")
                .Append("<Worksheet ss:Name=\"").Append(SecurityElement.Escape(SheetName(title))).Append("\"><Table>\n");
            foreach (var row in rows)
            {
                xml.Append("<Row>");
                for (int i = 0; i < row.Cells.Length; i++)
                {
                    xml.Append(i == 0 ? "<Cell ss:Index=\"" + (row.Level + 1) + "\">" : "<Cell>")
                        .Append("<Data ss:Type=\"String\">").Append(SecurityElement.Escape(row.Cells[i])).Append("</Data></Cell>");
                }
                xml.Append("</Row>\n");
            }
            File.WriteAllText(path, xml.Append("</Table></Worksheet></Workbook>\n").ToString());
        }

        /// <summary>XLSX as the smallest Office Open XML workbook: one sheet of text cells.</summary>
        public static void WriteXlsx(string path, string title, List<ExportRow> rows)
        {
            const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            const string Relations = "http://schemas.openxmlformats.org/package/2006/relationships";
            const string OfficeRelations = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            var sheet = new StringBuilder("<worksheet xmlns=\"" + Main + "\"><sheetData>");
            for (int r = 0; r < rows.Count; r++)
            {
                sheet.Append("<row r=\"").Append(r + 1).Append("\">");
                for (int i = 0; i < rows[r].Cells.Length; i++)
                {
                    sheet.Append("<c r=\"").Append(ColumnName(rows[r].Level + i)).Append(r + 1).Append("\" t=\"inlineStr\"><is><t>")
                        .Append(SecurityElement.Escape(rows[r].Cells[i])).Append("</t></is></c>");
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");

            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                AddEntry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                AddEntry(zip, "_rels/.rels", "<Relationships xmlns=\"" + Relations + "\"><Relationship Id=\"rId1\" Type=\""
                    + OfficeRelations + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                AddEntry(zip, "xl/workbook.xml", "<workbook xmlns=\"" + Main + "\" xmlns:r=\"" + OfficeRelations + "\"><sheets><sheet name=\""
                    + SecurityElement.Escape(SheetName(title)) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                AddEntry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + Relations + "\"><Relationship Id=\"rId1\" Type=\""
                    + OfficeRelations + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                AddEntry(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
        }

        /// <summary>DOCX as the smallest Office Open XML document: the title, then a paragraph a row.</summary>
        public static void WriteDocx(string path, string title, List<ExportRow> rows)
        {
            const string Main = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            var body = new StringBuilder("<w:document xmlns:w=\"" + Main + "\"><w:body>");
            foreach (var line in new[] { title }.Concat(rows.Select(row => new string('\t', row.Level) + string.Join("\t", row.Cells))))
            {
                body.Append("<w:p><w:r><w:t xml:space=\"preserve\">").Append(SecurityElement.Escape(line)).Append("</w:t></w:r></w:p>");
            }
            body.Append("</w:body></w:document>");

            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                AddEntry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                AddEntry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\""
                    + "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                AddEntry(zip, "word/document.xml", body.ToString());
            }
        }

        private static void AddEntry(ZipArchive zip, string name, string xml)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\n" + xml);
            }
        }

        private static string ColumnName(int index)
        {
            var name = string.Empty;
            for (int n = index + 1; n > 0; n = (n - 1) / 26)
            {
                name = (char)('A' + (n - 1) % 26) + name;
            }
            return name;
        }

        private static string SheetName(string title)
        {
            return title.Length > 31 ? title.Substring(0, 31) : title;
        }

        /// <summary>
        /// PDF 1.4 of A4 pages, the title and then one line a row (cells joined by " | ", detail rows
        /// indented), in 8 pt Courier; long lines wrap.
        /// </summary>
        public static void WritePdf(string path, string title, List<ExportRow> rows)
        {
            var lines = new List<string> { title, string.Empty };
            foreach (var row in rows)
            {
                var line = new string(' ', 2 * row.Level) + string.Join(" | ", row.Cells);
                for (int i = 0; i == 0 || i < line.Length; i += PdfLineLength)
                {
                    lines.Add(line.Substring(i, Math.Min(PdfLineLength, line.Length - i)));
                }
            }

            var pages = new List<string>();
            for (int i = 0; i < lines.Count; i += PdfPageLines)
            {
                var page = new StringBuilder("BT /F1 8 Tf 10 TL 36 816 Td\n");
                foreach (var line in lines.Skip(i).Take(PdfPageLines))
                {
                    page.Append('(').Append(PdfText(line)).Append(") '\n");
                }
                pages.Add(page.Append("ET").ToString());
            }

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, k) => (4 + 2 * k) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
            };
            for (int k = 0; k < pages.Count; k++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                    + (5 + 2 * k) + " 0 R >>");
                objects.Add("<< /Length " + pages[k].Length + " >>\nstream\n" + pages[k] + "\nendstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            // Every character is one byte (see PdfText), so the offsets above are byte offsets.
            File.WriteAllBytes(path, Encoding.GetEncoding(28591).GetBytes(pdf.ToString()));
        }

        private static string PdfText(string line)
        {
            var text = new StringBuilder();
            foreach (var c in line)
            {
                if (c == '\\' || c == '(' || c == ')')
                {
                    text.Append('\\');
                }
                text.Append(c < ' ' || c > '\u00ff' ? '?' : c);
            }
            return text.ToString();
        }
    }
}
