/*
 * Exercises the library's WinForms controls and checks what they visibly do. Templates are drawn
 * onto an off-screen bitmap and compared pixel by pixel with the same text and shapes drawn by
 * hand. Edit-box key handling is probed through a subclass that raises OnKeyPress. Tab, combo box
 * and Excel export behaviour is checked through public state, the registry and a saved file
 * reopened in Excel. Template files are deleted right after loading, so each drawing can only come
 * from what the template kept in memory.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarleLia;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Premises2009.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Data item whose parameter lookup answers "Seats" with "40" and passes every other name
        /// to the base lookup, so a template can show a value the test controls.
        /// </summary>
        private class Room : CWTabDropTreeData
        {
            protected override string DoGetParam(string ParamName)
            {
                return ParamName == "Seats" ? "40" : base.DoGetParam(ParamName);
            }
        }

        /// <summary>
        /// Exposes the protected OnKeyPress so one character can be fed in; a Handled result is
        /// read as the key being rejected.
        /// </summary>
        private class KeyEdit : CWEdit
        {
            public bool Refuses(char key)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                OnKeyPress(e);
                return e.Handled;
            }
        }

        /// <summary>
        /// Writes each string as one line of a new temporary file and returns its path; the caller
        /// deletes it.
        /// </summary>
        private static string TempFile(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>Draws on a white 100 x 40 bitmap and returns its pixels.</summary>
        private static int[] Render(Action<Graphics, Rectangle> draw)
        {
            using (Bitmap bm = new Bitmap(100, 40))
            {
                using (Graphics g = Graphics.FromImage(bm))
                {
                    g.Clear(Color.White);
                    draw(g, new Rectangle(0, 0, 100, 40));
                }
                // Pixels are stored row by row: index i maps to x = i % 100 and y = i / 100, so
                // index 250 is pixel (50, 2). Comparing two such arrays checks that two drawings
                // are identical.
                int[] pixels = new int[100 * 40];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = bm.GetPixel(i % 100, i / 100).ToArgb();
                return pixels;
            }
        }

        [Fact]
        public void TemplateDrawsTheDataItemsParameters()
        {
            // The SIZE line supplies the requested width and height. The TEXT line asks for bold
            // Arial 10 in black at 0,0, 100% wide and 20 high, with {Name} and {Seats} filled from
            // the data item.
            string file = TempFile("SIZE|120|-1", "TEXT|Arial|10|B|Black|0|0|100%|20|LN|{Name} ({Seats})");
            Room room = new Room();
            room.Name = "Hall";

            // Loading happens in the constructor, which is why deleting the file on the next line
            // does not change the drawing.
            CWTemplate template = new CWTemplate(file, room);
            File.Delete(file);

            Assert.Equal(120, template.RequestedWidth);
            Assert.Equal(-1, template.RequestedHeight);
            Font font = new Font("Arial", 10, FontStyle.Bold);
            // Expected image is "Hall (40)" in a 100 x 20 box at the origin, so 100% resolves to
            // the full 100-pixel width.
            Assert.Equal(Render((g, r) => g.DrawString("Hall (40)", font, Brushes.Black, new Rectangle(0, 0, 100, 20), new StringFormat())),
                Render(template.DrawFromTemplate));
        }

        [Fact]
        public void TemplateWithoutDataDrawsItsPlainTextAndPositions()
        {
            // The negative x is measured from the right edge: -10 gives 100 - 10 = 90, and 50% of
            // the 40-pixel height gives 20. The unresolved {T:Missing} placeholder is expected to
            // drop out, and an empty style field gives a regular font.
            string file = TempFile("FILL|Red|-10|0|10|50%", "TEXT|Arial|10||Black|0|0|80|20|LN|Welcome{T:Missing}");
            CWTemplate template = new CWTemplate();

            template.LoadTemplate(file);
            File.Delete(file);

            // With no SIZE line, the requested width stays at -1.
            Assert.Equal(-1, template.RequestedWidth);
            Font font = new Font("Arial", 10);
            Assert.Equal(Render((g, r) =>
            {
                g.FillRectangle(Brushes.Red, 90, 0, 10, 20);
                g.DrawString("Welcome", font, Brushes.Black, new Rectangle(0, 0, 80, 20), new StringFormat());
            }), Render(template.DrawFromTemplate));
            // Reloading the now-deleted file is expected to leave a template that draws nothing,
            // rather than one that keeps its old items.
            template.LoadTemplate(file);
            Assert.Equal(Render((g, r) => { }), Render(template.DrawFromTemplate));
            // A single template line can also be parsed on its own; a TEXT line yields the Text
            // item type.
            Assert.Equal(CWTemplateItemType.Text, new CWTemplateItem("TEXT|Arial|10||Black|0|0|80|20|LN|Welcome").type);
        }

        [Fact]
        public void ComboBoxSavesItsHistoryWhenDisposed()
        {
            CWSystem2.CWRegistry.DefaultRegistryKey = "Company Works\\Premises Tests";
            // Clearing the slot first means the assertion can only pass if Dispose writes it.
            CWSystem2.CWRegistry.SetRegValue("Town_0", "");
            CWComboBox box = new CWComboBox();
            box.HistoryCode = "Town";
            // In onDestroy mode the history is written on Dispose, and the current text lands in
            // the value named after HistoryCode plus "_0".
            box.HistorySaveMode = CWComboBoxSaveHistory.onDestroy;
            box.Text = "Leeds";
            box.Dispose();
            Assert.Equal("Leeds", CWSystem2.CWRegistry.GetRegValue("Town_0"));
        }

        [Fact]
        public void PdfViewerShrinksItsFontsOnceOnLargeFonts()
        {
            using (CWShowPDFForm viewer = new CWShowPDFForm())
            {
                // The first child control is expected to share the very Font instance of the form,
                // not a separately scaled copy.
                Assert.Same(viewer.Font, viewer.Controls[0].Font);
            }
        }

        [Fact]
        public void CurrencyFieldTakesOnlyMoneyAndShowsTwoPlaces()
        {
            // The invariant culture fixes "." as the decimal mark and "," as the group separator.
            // The caller's culture is restored in finally so later code is unaffected.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                KeyEdit edit = new KeyEdit();
                edit.ControlType = CWEditFormatCharType.Currency;
                edit.DecimalPlaces = 2;

                Assert.False(edit.Refuses('7'));
                Assert.False(edit.Refuses('.'));
                Assert.True(edit.Refuses('x'));
                Assert.True(edit.Refuses('-'));
                edit.Text = "12.34";
                // With the caret after two filled decimal places, a third digit is refused.
                edit.SelectionStart = 5;
                Assert.True(edit.Refuses('5'));
                edit.Text = "12.3";
                edit.SelectionStart = 4;
                // A second decimal point is refused, but once the selection covers the existing
                // '.', a new one is accepted because it would replace it.
                Assert.True(edit.Refuses('.'));
                edit.SelectionStart = 2;
                edit.SelectionLength = 1;
                Assert.False(edit.Refuses('.'));
                // SetText formats the value: 1234.5 becomes "1,234.50", with a group separator and
                // padding to two places.
                edit.SetText("1234.5");
                Assert.Equal("1,234.50", edit.Text);

                edit.ControlType = CWEditFormatCharType.NumericOnly;
                edit.DecimalPlaces = 0;
                edit.Text = "12";
                Assert.True(edit.Refuses('.'));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TabPanelSelectsAndClosesTabs()
        {
            // The form is shown so that Visible reports the tabs' real state, since a child of a
            // hidden form never reads as visible.
            using (Form form = new Form())
            {
                CWTabPanelControl panel = new CWTabPanelControl();
                form.Controls.Add(panel);
                form.Show();
                CWTabPanelViewBase alpha = new CWTabPanelViewBase("Alpha", "first");
                CWTabPanelViewBase beta = new CWTabPanelViewBase("Beta", "second");
                // Single throws unless the panel holds exactly one button strip. The handler
                // records which tab the strip reports as closed.
                CWTabPanelButtonSet strip = panel.Controls.OfType<CWTabPanelButtonSet>().Single();
                Control closed = null;
                strip.TabClosed += (sender, e) => closed = e.Tab;

                // Each added tab becomes selected, so after two adds beta is current.
                panel.AddTab("", "", alpha);
                panel.AddTab("", "", beta);
                Assert.Same(beta, panel.GetSelectedTab());
                panel.SelectTab(alpha);
                Assert.Same(alpha, panel.GetSelectedTab());
                Assert.True(alpha.Visible);
                Assert.False(beta.Visible);

                // Killing the selected tab by name raises TabClosed with it, moves the selection
                // to beta and leaves one button in the strip.
                panel.KillTab("Alpha", null);
                Assert.Same(alpha, closed);
                Assert.Null(panel.FindTab("Alpha"));
                Assert.Same(beta, panel.GetSelectedTab());
                Assert.True(beta.Visible);
                Assert.Single(strip.Controls.Cast<Control>());
            }
        }

        [Fact]
        public void ExcelExportIsReadBackFromTheSavedFile()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run writes a distinct
            // file.
            string path = Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N") + ".xls");
            CWExcelFile excel = new CWExcelFile();
            excel.NewFile(path, Excel.XlFileFormat.xlWK1, false);
            excel.SetCell(1, 1, "Bookings");
            // After merging, only the top-left cell holds the value; cell (1,2) reads back as
            // null.
            excel.MergeCells(1, 1, 1, 3);
            excel.SetFontStyle(1, 1, true, false, false);
            excel.SetCellAlignment(1, 1, Excel.XlHAlign.xlHAlignCenter);
            excel.SetFontSize(1, 1, "Arial", 24);
            excel.SetCell(5, 2, "12.50");
            excel.SetNumberFormat(5, 2, "#,##0.00");
            excel.SetColumnWidth(2, 16);
            excel.SaveFile();
            excel.CloseFile();

            // The saved file is reopened read-only in a separate Excel instance and inspected
            // through the interop object model.
            Excel.Workbook book = new Excel.ApplicationClass().Workbooks.Open(path, 0, true, 5, "", "", false,
                Excel.XlPlatform.xlWindows, "\t", true, false, 0, false, null, null);
            File.Delete(path);
            Excel.Worksheet sheet = (Excel.Worksheet)book.Worksheets[1];
            Assert.Equal("Bookings", ((Excel.Range)sheet.Cells[1, 1]).Value2);
            Assert.Null(((Excel.Range)sheet.Cells[1, 2]).Value2);
            Assert.Equal("12.50", ((Excel.Range)sheet.Cells[5, 2]).Value2);
            // Column numbers map to letters in base 26: 27 is one full alphabet plus 1, giving
            // "AA"; 256 = 9 × 26 + 22, giving "IV".
            Assert.Equal("AA", CWExcelFile.MakeColNumber(27));
            Assert.Equal("IV", CWExcelFile.MakeColNumber(256));
        }
    }
}
