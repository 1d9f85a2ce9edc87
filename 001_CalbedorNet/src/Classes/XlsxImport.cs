/*
 * Reads register names from an Excel workbook through EPPlus. The flow is: check for or create the
 * system sheet, LoadSystemSheet to fill one SheetDefinition per device type, then ReadRegisters
 * for a type. Each call opens the file anew, and the only state kept between calls is the path and
 * the four definitions. ReadRegisters returns nothing for a type until LoadSystemSheet has found a
 * row for it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using OfficeOpenXml;

namespace Calbedor.Net.Classes
{
    /// <summary>
    /// Импорт имён регистров из Excel. Системный лист книги указывает для каждого типа устройства,
    /// на каком листе и в каких столбцах лежат номера регистров и их имена, и с какой строки они начинаются.
    /// </summary>
    public class XlsxImport
    {
        public const string SystemSheetName = "Системный";

        /// <summary>
        /// Column order matches what LoadSystemSheet reads from columns 1 to 5.
        /// </summary>
        private static readonly string[] Header = { "Тип", "Лист", "Столбец регистра", "Столбец имени", "Первая строка" };

        /// <summary>
        /// Где в книге лежат регистры одного типа устройства
        /// </summary>
        public class SheetDefinition
        {
            public string Sheet { get; set; }
            public int RegisterColumn { get; set; }
            public int NameColumn { get; set; }
            public int FirstRow { get; set; }
        }

        private readonly string _path;

        public SheetDefinition ET02 { get; private set; }
        public SheetDefinition ET08 { get; private set; }
        public SheetDefinition ET13 { get; private set; }
        public SheetDefinition Sinaps { get; private set; }

        public XlsxImport(string xlsxPath)
        {
            _path = xlsxPath;
        }

        public bool SystemSheetExists()
        {
            using (var package = new ExcelPackage(new FileInfo(_path)))
            {
                return package.Workbook.Worksheets[SystemSheetName] != null;
            }
        }

        /// <summary>
        /// Добавить в книгу незаполненный системный лист
        /// </summary>
        public void CreateSystemSheet()
        {
            using (var package = new ExcelPackage(new FileInfo(_path)))
            {
                // EPPlus rejects adding a sheet name that already exists, so callers check
                // SystemSheetExists first.
                var sheet = package.Workbook.Worksheets.Add(SystemSheetName);
                for (int c = 0; c < Header.Length; c++)
                {
                    sheet.Cells[1, c + 1].Value = Header[c];
                }
                // One row per type from row 2 on, with the sheet and column cells left empty for
                // the user.
                var types = new[] { XlsxType.ET02, XlsxType.ET08, XlsxType.ET13, XlsxType.Sinaps };
                for (int r = 0; r < types.Length; r++)
                {
                    sheet.Cells[r + 2, 1].Value = types[r].ToString();
                }
                sheet.Cells[1, 1, 1, Header.Length].AutoFitColumns();
                package.Save();
            }
        }

        /// <summary>
        /// Прочитать системный лист: типы без листа остаются null
        /// </summary>
        public void LoadSystemSheet()
        {
            // Reset first so that definitions from an earlier load do not survive.
            ET02 = ET08 = ET13 = Sinaps = null;
            using (var package = new ExcelPackage(new FileInfo(_path)))
            {
                var sheet = package.Workbook.Worksheets[SystemSheetName];
                // A missing sheet (null) or an empty one (no Dimension) ends the loop at once.
                for (int row = 2; sheet?.Dimension != null && row <= sheet.Dimension.End.Row; row++)
                {
                    var sheetName = sheet.Cells[row, 2].Text.Trim();
                    // The type is matched case-insensitively. Rows with no sheet name or an
                    // unknown type are skipped. A later row for the same type replaces an earlier
                    // one.
                    if (sheetName == "" || !Enum.TryParse(sheet.Cells[row, 1].Text.Trim(), true, out XlsxType type))
                    {
                        continue;
                    }
                    var definition = new SheetDefinition
                    {
                        Sheet = sheetName,
                        RegisterColumn = Column(sheet.Cells[row, 3].Text, 1),
                        NameColumn = Column(sheet.Cells[row, 4].Text, 2),
                        FirstRow = int.TryParse(sheet.Cells[row, 5].Text.Trim(), out var first) && first > 0 ? first : 1
                    };
                    switch (type)
                    {
                        case XlsxType.ET02: ET02 = definition; break;
                        case XlsxType.ET08: ET08 = definition; break;
                        case XlsxType.ET13: ET13 = definition; break;
                        case XlsxType.Sinaps: Sinaps = definition; break;
                    }
                }
            }
        }

        /// <summary>
        /// Номера регистров и их имена для типа устройства
        /// </summary>
        public Dictionary<int, string> ReadRegisters(XlsxType type)
        {
            var result = new Dictionary<int, string>();
            // An unloaded type maps to null and yields an empty result.
            var definition = type == XlsxType.ET02 ? ET02 : type == XlsxType.ET08 ? ET08 : type == XlsxType.ET13 ? ET13 : type == XlsxType.Sinaps ? Sinaps : null;
            if (definition == null)
            {
                return result;
            }
            using (var package = new ExcelPackage(new FileInfo(_path)))
            {
                var sheet = package.Workbook.Worksheets[definition.Sheet];
                // Rows run from FirstRow to the last used row, and a missing sheet reads nothing.
                for (int row = definition.FirstRow; sheet?.Dimension != null && row <= sheet.Dimension.End.Row; row++)
                {
                    // Takes the first run of digits: "R40001" gives 40001, "%MW12.3" gives 12.
                    var number = Regex.Match(sheet.Cells[row, definition.RegisterColumn].Text, @"\d+");
                    // Each run of whitespace, ';', '#' or '=' becomes one underscore: "Set point;
                    // A" gives "Set_point_A".
                    var name = Regex.Replace(sheet.Cells[row, definition.NameColumn].Text.Trim(), @"[\s;#=]+", "_");
                    // Duplicate register numbers keep the first name. Numbers too large for int
                    // fail TryParse and are skipped.
                    if (number.Success && name != "" && int.TryParse(number.Value, out var register) && !result.ContainsKey(register))
                    {
                        result.Add(register, name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Столбец буквами (A, B, AA) или номером
        /// </summary>
        private static int Column(string text, int byDefault)
        {
            // A positive number is used as it is. Letters are read in base 26, so "C" gives 3 and
            // "AA" gives 1*26+1 = 27. Empty text, "0" or "A1" give byDefault.
            text = text.Trim().ToUpper();
            if (int.TryParse(text, out var number))
            {
                return number > 0 ? number : byDefault;
            }
            int column = 0;
            foreach (var c in text)
            {
                if (c < 'A' || c > 'Z')
                {
                    return byDefault;
                }
                column = column * 26 + (c - 'A' + 1);
            }
            return column > 0 ? column : byDefault;
        }
    }
}
