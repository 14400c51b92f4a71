/*
 * Collects one student's details on a Windows form and appends them as a row to an Excel workbook
 * in the user's Downloads folder. On load, the department combo is bound to a fixed table and the
 * inputs are reset. Submit runs Validation, copies the inputs into a one-row DataTable and passes
 * it to Export. Export drives Excel through COM interop to open or create Student.xlsx, rewrite
 * the header row, write the new row below the used range and save. Handlers show errors as message
 * boxes instead of letting them propagate.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace StudentsDetails
{
    public class StudentDetails : Form
    {
        private Label lblRollNo;
        private Label lblFirstName;
        private Label lblLastName;
        private Label lblDept;
        private Label lblAadharNo;
        private Label lblMobileNo;
        private Label lblGender;
        private TextBox txtRollNo;
        private TextBox txtFirstName;
        private TextBox txtLastName;
        private TextBox txtAadharNo;
        private TextBox txtMobileNo;
        private ComboBox cmbDept;
        private RadioButton rdoMale;
        private RadioButton rdoFemale;
        private ListBox lstSkills;
        private Label lblSkills;
        private Button btnSubmit;
        private Button btnClear;
        private GroupBox grpContent;
        private IContainer components = null;

        /// <summary>
        /// Only builds and wires the controls; the department list and the initial reset wait for
        /// the Load event.
        /// </summary>
        public StudentDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the department combo to a two-column table whose code and name are equal, so
        /// cmbDept.Text, which Submit stores, matches the selected value.
        /// </summary>
        public void DeptLoad()
        {
            try
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("DeptCode", typeof(string));
                dataTable.Columns.Add("DeptName", typeof(string));
                dataTable.Rows.Add(new object[]
                {
                    "CSE",
                    "CSE"
                });
                dataTable.Rows.Add(new object[]
                {
                    "IT",
                    "IT"
                });
                dataTable.Rows.Add(new object[]
                {
                    "ECE",
                    "ECE"
                });
                dataTable.Rows.Add(new object[]
                {
                    "MECHANICAL",
                    "MECHANICAL"
                });
                dataTable.Rows.Add(new object[]
                {
                    "CIVIL",
                    "CIVIL"
                });
                cmbDept.DataSource = dataTable;
                cmbDept.DisplayMember = "DeptName";
                cmbDept.ValueMember = "DeptCode";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void StudentDetails_Load(object sender, EventArgs e)
        {
            try
            {
                txtRollNo.Select();
                rdoMale.Checked = true;
                // DeptLoad must come before ClearControls, whose SelectedIndex = 0 would throw on
                // an empty combo and land in the catch below.
                DeptLoad();
                StartPosition = FormStartPosition.CenterScreen;
                ClearControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Checks the required text fields in screen order and stops at the first empty one,
        /// showing a message and moving focus there so the user can fill it in. Gender and skills
        /// are not checked here.
        /// </summary>
        private bool Validation()
        {
            bool result;
            try
            {
                if (txtRollNo.Text == "")
                {
                    MessageBox.Show("Enter Roll No");
                    txtRollNo.Focus();
                    result = false;
                }
                else if (txtFirstName.Text == "")
                {
                    MessageBox.Show("Enter First Name");
                    txtFirstName.Focus();
                    result = false;
                }
                else if (txtLastName.Text == "")
                {
                    MessageBox.Show("Enter Last Name");
                    txtLastName.Focus();
                    result = false;
                }
                else if (cmbDept.Text == "")
                {
                    MessageBox.Show("Select Department");
                    cmbDept.Focus();
                    result = false;
                }
                else if (txtAadharNo.Text == "")
                {
                    MessageBox.Show("Enter Aadhar No");
                    txtAadharNo.Focus();
                    result = false;
                }
                else if (txtMobileNo.Text == "")
                {
                    MessageBox.Show("Enter Mobile No");
                    txtMobileNo.Focus();
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Only a valid form is exported; on any failure the catch shows the error and the inputs
        /// are kept, because ClearControls is never reached.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (Validation())
                {
                    // Columns added without a type default to string, and the names become the
                    // Excel header row.
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add("RollNo");
                    dataTable.Columns.Add("FirstName");
                    dataTable.Columns.Add("LastName");
                    dataTable.Columns.Add("Dept");
                    dataTable.Columns.Add("AadharNo");
                    dataTable.Columns.Add("MobileNo");
                    dataTable.Columns.Add("Gender");
                    dataTable.Columns.Add("Skills");
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["RollNo"] = txtRollNo.Text;
                    dataRow["FirstName"] = txtFirstName.Text;
                    dataRow["LastName"] = txtLastName.Text;
                    dataRow["Dept"] = cmbDept.Text;
                    dataRow["AadharNo"] = txtAadharNo.Text;
                    dataRow["MobileNo"] = txtMobileNo.Text;
                    // One radio button is always checked after load or clear, so the else branch
                    // means Female.
                    if (rdoMale.Checked)
                    {
                        dataRow["Gender"] = "Male";
                    }
                    else
                    {
                        dataRow["Gender"] = "Female";
                    }
                    // Stores the text of the one selected skill.
                    dataRow["Skills"] = lstSkills.GetItemText(lstSkills.SelectedItem);
                    dataTable.Rows.Add(dataRow);
                    // With USERPROFILE set to C:\Users\name, this yields
                    // C:\Users\name\Downloads\Student.xlsx.
                    string path = Path.Combine(Environment.ExpandEnvironmentVariables("%USERPROFILE%"), "Downloads");
                    Export(dataTable, Path.Combine(path, "Student.xlsx"));
                    ClearControls();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the table's column names to row 1 of the active sheet and its rows below the
        /// sheet's used range, then saves to ExcelFilePath. Each call starts its own Excel
        /// instance.
        /// </summary>
        public void Export(DataTable dt, string ExcelFilePath)
        {
            try
            {
                int columns;
                // Short-circuit evaluation means columns is only assigned when dt is not null, and
                // the throw covers both cases.
                if (dt == null || (columns = dt.Columns.Count) == 0)
                {
                    throw new Exception("ExportToExcel: Null or empty input table!\n");
                }
                Excel.Application application = new Excel.Application();
                // An existing file is reopened so new rows accumulate in it; otherwise a new
                // workbook is created.
                if (File.Exists(ExcelFilePath))
                {
                    application.Workbooks.Open(ExcelFilePath);
                }
                else
                {
                    application.Workbooks.Add(Type.Missing);
                }
                Excel._Worksheet worksheet = application.ActiveSheet;
                object[] header = new object[columns];
                for (int i = 0; i < columns; i++)
                {
                    header[i] = dt.Columns[i].ColumnName;
                }
                // The header is rewritten on every call, so an existing row 1 is overwritten with
                // the current column names.
                Excel.Range headerRange = worksheet.Range[worksheet.Cells[1, 1], worksheet.Cells[1, columns]];
                headerRange.Value = header;
                headerRange.Interior.Color = ColorTranslator.ToOle(Color.LightGray);
                headerRange.Font.Bold = true;
                // For a sheet with a header and three data rows, used is 4, so the new row goes to
                // row 5. In a new workbook only the header exists, so used is 1 and data starts at
                // row 2.
                int used = worksheet.UsedRange.Rows.Count;
                int rows = dt.Rows.Count;
                object[,] values = new object[rows, columns];
                for (int j = 0; j < rows; j++)
                {
                    for (int k = 0; k < columns; k++)
                    {
                        values[j, k] = dt.Rows[j][k];
                    }
                }
                // One Range assignment writes the whole rows-by-columns array in a single COM
                // call; the range size must match the array dimensions.
                worksheet.Range[worksheet.Cells[used + 1, 1], worksheet.Cells[used + rows, columns]].Value = values;
                if (ExcelFilePath != null && ExcelFilePath != "")
                {
                    try
                    {
                        // Turning alerts off lets SaveAs overwrite an existing file without a
                        // prompt.
                        application.DisplayAlerts = false;
                        worksheet.SaveAs(ExcelFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        application.Quit();
                        MessageBox.Show("Excel file saved!");
                    }
                    catch (Exception ex)
                    {
                        // Excel is quit before the exception is wrapped, so the error carries the
                        // save failure message and the path hint.
                        application.Quit();
                        throw new Exception("ExportToExcel: Excel file could not be saved! Check filepath.\n" + ex.Message);
                    }
                }
                else
                {
                    // Without a path, the workbook is left open in a visible Excel window instead
                    // of being saved.
                    application.Visible = true;
                }
            }
            catch
            {
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }


        /// <summary>
        /// Resets every input; SelectedIndex 0 selects the first department (CSE) and -1 clears the
        /// skill selection.
        /// </summary>
        public void ClearControls()
        {
            try
            {
                txtRollNo.Text = "";
                txtFirstName.Text = "";
                txtLastName.Text = "";
                cmbDept.SelectedIndex = 0;
                txtAadharNo.Text = "";
                txtMobileNo.Text = "";
                rdoMale.Checked = true;
                rdoFemale.Checked = false;
                lstSkills.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                ClearControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Disposes the designer container when it is set, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the controls and sets text limits (roll no 25, names 250, Aadhar
        /// 16, mobile 10). It also sets the tab order from roll no through Clear and wires the two
        /// button handlers and Load. The group box is added last, so it sits behind the other
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            lblRollNo = new System.Windows.Forms.Label();
            lblFirstName = new System.Windows.Forms.Label();
            lblLastName = new System.Windows.Forms.Label();
            lblDept = new System.Windows.Forms.Label();
            lblAadharNo = new System.Windows.Forms.Label();
            lblMobileNo = new System.Windows.Forms.Label();
            lblGender = new System.Windows.Forms.Label();
            txtRollNo = new System.Windows.Forms.TextBox();
            txtFirstName = new System.Windows.Forms.TextBox();
            txtLastName = new System.Windows.Forms.TextBox();
            txtAadharNo = new System.Windows.Forms.TextBox();
            txtMobileNo = new System.Windows.Forms.TextBox();
            cmbDept = new System.Windows.Forms.ComboBox();
            rdoMale = new System.Windows.Forms.RadioButton();
            rdoFemale = new System.Windows.Forms.RadioButton();
            lstSkills = new System.Windows.Forms.ListBox();
            lblSkills = new System.Windows.Forms.Label();
            btnSubmit = new System.Windows.Forms.Button();
            btnClear = new System.Windows.Forms.Button();
            grpContent = new System.Windows.Forms.GroupBox();
            SuspendLayout();
            lblRollNo.AutoSize = true;
            lblRollNo.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblRollNo.Location = new System.Drawing.Point(36, 26);
            lblRollNo.Name = "lblRollNo";
            lblRollNo.Size = new System.Drawing.Size(57, 15);
            lblRollNo.TabIndex = 23;
            lblRollNo.Text = "Roll No *";
            lblFirstName.AutoSize = true;
            lblFirstName.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblFirstName.Location = new System.Drawing.Point(36, 55);
            lblFirstName.Name = "lblFirstName";
            lblFirstName.Size = new System.Drawing.Size(74, 15);
            lblFirstName.TabIndex = 1;
            lblFirstName.Text = "First Name *";
            lblLastName.AutoSize = true;
            lblLastName.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblLastName.Location = new System.Drawing.Point(36, 85);
            lblLastName.Name = "lblLastName";
            lblLastName.Size = new System.Drawing.Size(73, 15);
            lblLastName.TabIndex = 2;
            lblLastName.Text = "Last Name *";
            lblDept.AutoSize = true;
            lblDept.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblDept.Location = new System.Drawing.Point(36, 116);
            lblDept.Name = "lblDept";
            lblDept.Size = new System.Drawing.Size(79, 15);
            lblDept.TabIndex = 3;
            lblDept.Text = "Department *";
            lblAadharNo.AutoSize = true;
            lblAadharNo.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblAadharNo.Location = new System.Drawing.Point(36, 148);
            lblAadharNo.Name = "lblAadharNo";
            lblAadharNo.Size = new System.Drawing.Size(76, 15);
            lblAadharNo.TabIndex = 4;
            lblAadharNo.Text = "Aadhar No *";
            lblMobileNo.AutoSize = true;
            lblMobileNo.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblMobileNo.Location = new System.Drawing.Point(36, 181);
            lblMobileNo.Name = "lblMobileNo";
            lblMobileNo.Size = new System.Drawing.Size(74, 15);
            lblMobileNo.TabIndex = 5;
            lblMobileNo.Text = "Mobile No *";
            lblGender.AutoSize = true;
            lblGender.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblGender.Location = new System.Drawing.Point(36, 214);
            lblGender.Name = "lblGender";
            lblGender.Size = new System.Drawing.Size(55, 15);
            lblGender.TabIndex = 6;
            lblGender.Text = "Gender *";
            txtRollNo.Location = new System.Drawing.Point(117, 23);
            txtRollNo.MaxLength = 25;
            txtRollNo.Name = "txtRollNo";
            txtRollNo.Size = new System.Drawing.Size(184, 20);
            txtRollNo.TabIndex = 0;
            txtFirstName.Location = new System.Drawing.Point(117, 52);
            txtFirstName.MaxLength = 250;
            txtFirstName.Name = "txtFirstName";
            txtFirstName.Size = new System.Drawing.Size(239, 20);
            txtFirstName.TabIndex = 1;
            txtLastName.Location = new System.Drawing.Point(117, 82);
            txtLastName.MaxLength = 250;
            txtLastName.Name = "txtLastName";
            txtLastName.Size = new System.Drawing.Size(239, 20);
            txtLastName.TabIndex = 2;
            txtAadharNo.Location = new System.Drawing.Point(117, 145);
            txtAadharNo.MaxLength = 16;
            txtAadharNo.Name = "txtAadharNo";
            txtAadharNo.Size = new System.Drawing.Size(239, 20);
            txtAadharNo.TabIndex = 4;
            txtMobileNo.Location = new System.Drawing.Point(117, 178);
            txtMobileNo.MaxLength = 10;
            txtMobileNo.Name = "txtMobileNo";
            txtMobileNo.Size = new System.Drawing.Size(239, 20);
            txtMobileNo.TabIndex = 5;
            cmbDept.FormattingEnabled = true;
            cmbDept.Location = new System.Drawing.Point(117, 113);
            cmbDept.Name = "cmbDept";
            cmbDept.Size = new System.Drawing.Size(239, 21);
            cmbDept.TabIndex = 3;
            rdoMale.AutoSize = true;
            rdoMale.Location = new System.Drawing.Point(117, 214);
            rdoMale.Name = "rdoMale";
            rdoMale.Size = new System.Drawing.Size(48, 17);
            rdoMale.TabIndex = 6;
            rdoMale.TabStop = true;
            rdoMale.Text = "Male";
            rdoMale.UseVisualStyleBackColor = true;
            rdoFemale.AutoSize = true;
            rdoFemale.Location = new System.Drawing.Point(171, 214);
            rdoFemale.Name = "rdoFemale";
            rdoFemale.Size = new System.Drawing.Size(59, 17);
            rdoFemale.TabIndex = 7;
            rdoFemale.TabStop = true;
            rdoFemale.Text = "Female";
            rdoFemale.UseVisualStyleBackColor = true;
            lstSkills.FormattingEnabled = true;
            lstSkills.Items.AddRange(new object[]
            {
                "C",
                "C++",
                "Java",
                "Python",
                "UiPath"
            });
            lstSkills.Location = new System.Drawing.Point(117, 252);
            lstSkills.Name = "lstSkills";
            lstSkills.Size = new System.Drawing.Size(120, 69);
            lstSkills.TabIndex = 8;
            lblSkills.AutoSize = true;
            lblSkills.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblSkills.Location = new System.Drawing.Point(36, 252);
            lblSkills.Name = "lblSkills";
            lblSkills.Size = new System.Drawing.Size(45, 15);
            lblSkills.TabIndex = 26;
            lblSkills.Text = "Skills *";
            btnSubmit.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnSubmit.Location = new System.Drawing.Point(434, 105);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new System.Drawing.Size(82, 26);
            btnSubmit.TabIndex = 9;
            btnSubmit.Text = "Submit";
            btnSubmit.UseVisualStyleBackColor = true;
            btnSubmit.Click += new System.EventHandler(btnSubmit_Click);
            btnClear.Font = new System.Drawing.Font("Times New Roman", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnClear.Location = new System.Drawing.Point(434, 139);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(82, 25);
            btnClear.TabIndex = 10;
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new System.EventHandler(btnClear_Click);
            grpContent.Location = new System.Drawing.Point(18, 7);
            grpContent.Name = "grpContent";
            grpContent.Size = new System.Drawing.Size(536, 323);
            grpContent.TabIndex = 27;
            grpContent.TabStop = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(565, 338);
            Controls.Add(btnClear);
            Controls.Add(btnSubmit);
            Controls.Add(lblSkills);
            Controls.Add(lstSkills);
            Controls.Add(rdoFemale);
            Controls.Add(rdoMale);
            Controls.Add(cmbDept);
            Controls.Add(txtMobileNo);
            Controls.Add(txtAadharNo);
            Controls.Add(txtLastName);
            Controls.Add(txtFirstName);
            Controls.Add(txtRollNo);
            Controls.Add(lblGender);
            Controls.Add(lblMobileNo);
            Controls.Add(lblAadharNo);
            Controls.Add(lblDept);
            Controls.Add(lblLastName);
            Controls.Add(lblFirstName);
            Controls.Add(lblRollNo);
            Controls.Add(grpContent);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StudentDetails";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Students Details";
            Load += new System.EventHandler(StudentDetails_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
