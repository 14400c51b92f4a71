/*
 * Tests drive the StudentsDetails program end to end. Each test gets a fresh temporary folder, set
 * as USERPROFILE, with a Downloads subfolder inside it. The test starts the program through its
 * entry point and acts on the first open form from a timer tick inside the program's message loop.
 * Clicks that raise a message box are paired with a second timer that reads the box's text and
 * closes it, so the click can return. After the form closes, the tests use ClosedXML to check the
 * workbook saved under Downloads, or check that none was written.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace StudentsDetails.Tests
{
    public class StudentDetailsTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path gives each test instance its own folder, and Dispose
        /// deletes that folder recursively along with any saved workbook.
        /// </summary>
        private readonly string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public StudentDetailsTests()
        {
            Directory.CreateDirectory(Path.Combine(home, "Downloads"));
            // The tests expect the program to build its save path from USERPROFILE, which is how
            // SavedFile ends up inside this folder.
            Environment.SetEnvironmentVariable("USERPROFILE", home);
        }

        public void Dispose()
        {
            Directory.Delete(home, true);
        }

        private string SavedFile => Path.Combine(home, "Downloads", "Student.xlsx");

        // Starts the program through its Main, runs the test on its window once shown, then closes it.
        private static void RunProgram(Action<Form> test)
        {
            // An exception thrown in the Tick handler would surface inside Main's message loop, so
            // it is kept here and rethrown only after Main returns.
            Exception failure = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Stopping first makes the test body run once, even when it shows dialogs that
                // pump messages and let the timer tick again.
                timer.Stop();
                Form form = Application.OpenForms[0];
                try
                {
                    test(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                // The form is closed whether or not the test passed, which ends Main's message
                // loop so that the Invoke call returns.
                form.Close();
            };
            timer.Start();
            typeof(StudentDetails).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();
            if (failure != null)
            {
                // Capture rethrows the exception with its original stack trace, so xUnit reports
                // the real failing assertion.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        // Clicks the button and returns the text of the message box that it shows, closing the box as a clerk would.
        private static string ClickAndReadMessage(Form form, string button)
        {
            string message = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Any open form other than the main one is taken as the message box, and the timer
                // keeps polling every 100 ms until one appears.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form);
                if (box != null)
                {
                    timer.Stop();
                    // The text is read from the box's non-public msgbox_text field.
                    message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            ((Button)form.Controls[button]).PerformClick();
            // PerformClick returns only after the box is closed, because the box's modal loop is
            // what lets this timer tick; if no box ever appears, message stays null.
            timer.Dispose();
            return message;
        }

        /// <summary>
        /// Index 2 selects ECE in the departments and Java in the skills, the values row 2 is later
        /// expected to hold.
        /// </summary>
        private static void Fill(Form form)
        {
            form.Controls["txtRollNo"].Text = "CS101";
            form.Controls["txtFirstName"].Text = "Asha";
            form.Controls["txtLastName"].Text = "Rao";
            ((ComboBox)form.Controls["cmbDept"]).SelectedIndex = 2;
            form.Controls["txtAadharNo"].Text = "123456789012";
            form.Controls["txtMobileNo"].Text = "9876543210";
            ((RadioButton)form.Controls["rdoFemale"]).Checked = true;
            ((ListBox)form.Controls["lstSkills"]).SelectedIndex = 2;
        }

        /// <summary>
        /// The reset state is empty text boxes, the first department CSE, Male checked and no skill
        /// selected.
        /// </summary>
        private static void AssertReset(Form form)
        {
            foreach (string name in new[] { "txtRollNo", "txtFirstName", "txtLastName", "txtAadharNo", "txtMobileNo" })
            {
                Assert.Equal("", form.Controls[name].Text);
            }
            Assert.Equal("CSE", form.Controls["cmbDept"].Text);
            Assert.True(((RadioButton)form.Controls["rdoMale"]).Checked);
            Assert.False(((RadioButton)form.Controls["rdoFemale"]).Checked);
            Assert.Equal(-1, ((ListBox)form.Controls["lstSkills"]).SelectedIndex);
        }

        [Fact]
        public void StartOpensTheEmptyFormWithTheDepartments()
        {
            RunProgram(form =>
            {
                Assert.Equal("Students Details", form.Text);
                ComboBox dept = (ComboBox)form.Controls["cmbDept"];
                Assert.Equal(new[] { "CSE", "IT", "ECE", "MECHANICAL", "CIVIL" }, dept.Items.Cast<object>().Select(dept.GetItemText));
                AssertReset(form);
            });
        }

        [Fact]
        public void SubmitWritesTheStudentToExcelAndClearsTheForm()
        {
            RunProgram(form =>
            {
                Fill(form);
                Assert.Equal("Excel file saved!", ClickAndReadMessage(form, "btnSubmit"));
                AssertReset(form);
                // The second submit must add row 3 rather than overwrite row 2, so the program has
                // to reopen the saved file.
                Fill(form);
                form.Controls["txtRollNo"].Text = "CS102";
                Assert.Equal("Excel file saved!", ClickAndReadMessage(form, "btnSubmit"));
            });
            using (XLWorkbook book = new XLWorkbook(SavedFile))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                Assert.Equal(new[] { "RollNo", "FirstName", "LastName", "Dept", "AadharNo", "MobileNo", "Gender", "Skills" },
                    sheet.Row(1).Cells(1, 8).Select(cell => cell.GetString()));
                Assert.All(sheet.Row(1).Cells(1, 8), cell =>
                {
                    Assert.True(cell.Style.Font.Bold);
                    Assert.Equal(Color.LightGray.ToArgb(), cell.Style.Fill.BackgroundColor.Color.ToArgb());
                });
                Assert.Equal(new[] { "CS101", "Asha", "Rao", "ECE", "123456789012", "9876543210", "Female", "Java" },
                    sheet.Row(2).Cells(1, 8).Select(cell => cell.GetString()));
                Assert.Equal("CS102", sheet.Cell(3, 1).GetString());
                // An empty row 4 shows that exactly two records were written under the header.
                Assert.True(sheet.Row(4).IsEmpty());
            }
        }

        [Fact]
        public void ClearResetsEveryField()
        {
            RunProgram(form =>
            {
                Fill(form);
                ((Button)form.Controls["btnClear"]).PerformClick();
                AssertReset(form);
            });
        }

        [Fact]
        public void SubmitNamesTheFirstEmptyFieldAndSavesNothing()
        {
            RunProgram(form =>
            {
                Fill(form);
                form.Controls["txtFirstName"].Text = "";
                form.Controls["txtMobileNo"].Text = "";
                // Two fields are empty, but only the first one in form order is named, and focus
                // moves to it.
                Assert.Equal("Enter First Name", ClickAndReadMessage(form, "btnSubmit"));
                Assert.Same(form.Controls["txtFirstName"], form.ActiveControl);
                Assert.Equal("CS101", form.Controls["txtRollNo"].Text);
            });
            Assert.False(File.Exists(SavedFile));
        }

        [Fact]
        public void SubmitThatCannotSaveShowsTheErrorAndKeepsTheForm()
        {
            // Without Downloads, the workbook's SaveAs throws DirectoryNotFoundException, which
            // the program reports in its message box.
            Directory.Delete(Path.Combine(home, "Downloads"));
            RunProgram(form =>
            {
                Fill(form);
                Assert.Contains("ExportToExcel: Excel file could not be saved! Check filepath.", ClickAndReadMessage(form, "btnSubmit"));
                Assert.Equal("CS101", form.Controls["txtRollNo"].Text);
                Assert.Equal("Java", form.Controls["lstSkills"].Text);
            });
            // The folder is not recreated, so the failed save left nothing behind.
            Assert.False(Directory.Exists(Path.Combine(home, "Downloads")));
        }

        [Fact]
        public void ExportRejectsATableWithoutColumns()
        {
            using (StudentDetails form = new StudentDetails())
            {
                // Assert.Throws requires exactly Exception, not a subtype, and the expected
                // message ends with a newline.
                Exception error = Assert.Throws<Exception>(() => form.Export(new DataTable(), SavedFile));
                Assert.Equal("ExportToExcel: Null or empty input table!\n", error.Message);
            }
        }
    }
}
