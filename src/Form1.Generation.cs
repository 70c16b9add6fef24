/*
 * Reads the first workbook in the FSF_Spec folder and the first XML file in the Dyn_xml folder,
 * both under the working directory. Each failure bit in the XML gets a hex code and a decimal
 * code, built from its word index and bit index. Each named row of the spreadsheet is then matched
 * by failure name. For each match, an entry can be added to a summary XML and TestRun files can be
 * filled in from the templates. Once the rows are done, three .ts sequence files are built by
 * listing the TestRun folder, so they must come after the row loop. The XML writer stays open
 * across the whole run, and the Excel instance is quit in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Xml;
using System.IO;
using System.Globalization;

namespace FSF_Eval_Generator
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Click handler that runs the whole generation on the calling thread. Each missing folder
        /// or file is reported in a message box and ends the run early through a return.
        /// </summary>
        private void FSF_TestRun_Dyn(object sender, EventArgs e)
        {              
                // Starts an Excel instance. It is quit in the finally block at the end of this
                // method, so every early return and exception shuts it down too.
                Excel.Application excel = new Excel.Application();
                // The workbook and the sheet are assigned only after both input folders have been
                // checked, so an early return never touches them.
                Excel.Workbook excelwb;
                Excel.Worksheet excelws;
                // Starts as null so that the finally block can tell whether the summary XML writer
                // was ever created.
                XmlTextWriter writer = null;
                try
                {
            #region Loop 1 : Opening FSF spec. excel sheet
                string[] dd = null;
                // Paths are built from the process working directory, not from the folder of the
                // executable.
                string NN = System.IO.Directory.GetCurrentDirectory() + "\\FSF_Spec\\";

                try
                {
                     // Directory.GetFiles returns full paths but promises no order, and only the
                     // first entry is used later as the spec workbook.
                     dd = Directory.GetFiles(NN);
                }
                catch (DirectoryNotFoundException ee)
                {
                    MessageBox.Show("FSF_Spec folder should present with proper FSF spec.");
                    return;
                }
                try
                {
                    // The comparison does nothing itself. Reading the first entry of an empty
                    // listing throws IndexOutOfRangeException, and the catch turns that into a
                    // message and a return.
                    if (dd[0] == null)
                    {

                    }
                }
                catch (IndexOutOfRangeException ee)
                {
                    MessageBox.Show("FSF spec. excel sheet doccument is not present in FSF_Spec folder");
                    return;
                }

                #endregion Loop 1 : Opening FSF spec. excel sheet
                #region Loop 2 : Opening Dynamic failure bitmap XML file       
                string[] Xml_file = null;
                // The Dyn_xml folder is checked the same way as FSF_Spec: a missing folder and an
                // empty folder each end the run with their own message.
                string yy = System.IO.Directory.GetCurrentDirectory() + "\\Dyn_xml\\";

                try
                {
                    Xml_file = Directory.GetFiles(yy);
                }
                catch (DirectoryNotFoundException ee)
                {
                    MessageBox.Show("Dyn_xml folder should present with proper XML file for Dynamic failure bitmap project.");
                    return;
                }
                try
                {
                    if (Xml_file[0] == null)
                    {

                    }
                }
                catch (IndexOutOfRangeException ee)
                {
                    MessageBox.Show("Dynamic failure bitmap XML file is not present in Dyn_xml folder");
                    return;
                }   
                // The template folder is only read later, once for each matched row when TestRun
                // files are wanted, and once more when the .ts files are built.
                string Templet_folder = System.IO.Directory.GetCurrentDirectory() + "\\TestRun_Templet\\";
                // Type.Missing fills every optional argument of Workbooks.Open, so Excel uses its
                // defaults.
                excelwb = excel.Workbooks.Open(dd[0], Type.Missing, Type.Missing,Type.Missing,Type.Missing, Type.Missing, Type.Missing,Type.Missing, Type.Missing,Type.Missing,Type.Missing, Type.Missing,Type.Missing,Type.Missing,Type.Missing);
                // The sheet read is whichever one was active when the workbook was saved, not a
                // sheet chosen by name.
                excelws = excelwb.ActiveSheet;
                // UsedRange.Rows.Count sets the upper limit of the row loop further down.
                int excel_Rows = excelws.UsedRange.Rows.Count;
                // The button stays disabled while generating, so a second run cannot start before
                // this one finishes. Controls are changed on the window's own thread, while it is open.
                if (IsHandleCreated)
                    Invoke((MethodInvoker)delegate { button2.Enabled = false; });
                #endregion Loop 2 : Opening Dynamic failure bitmap XML file 

                #region Loop 3:TestRun for Dynamic failure bitmap    
                // Both output folders are created if needed before anything is written into them.
                if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\"))
                    Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\");

                 if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\XML_File\\"))
                     Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\XML_File\\");
       
                // The summary XML is always written to the same path, so each run replaces the
                // previous file.
                writer = new XmlTextWriter(System.IO.Directory.GetCurrentDirectory() + "\\XML_File\\FSF_SW_FACTORY_TESTs.xml", System.Text.Encoding.UTF8);
                // Passing true makes the declaration carry standalone="yes".
                writer.WriteStartDocument(true);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;
                // The root element stays open through the row loop; it is closed near the end of
                // the method.
                writer.WriteStartElement("root");
                           
                XmlDocument xmlDoc = new XmlDocument();          
                xmlDoc.Load(Xml_file[0]);
                List<Xml_Failure_details> xml_failure_dets = new List<Xml_Failure_details>();
                List<string> XML_data = new List<string>();
                // The XPath is absolute, so FailureBit elements are found only when the document
                // element is FailureBits.
                XmlNodeList Xml_row1 = xmlDoc.DocumentElement.SelectNodes("/FailureBits/FailureBit");

                   // Child nodes are read by position. Child 0 is the name; child 1 holds the word
                   // in its child 0 and the bit in its child 1; child 4 holds the generic data ID
                   // in its child 0.
                   foreach (XmlNode node in Xml_row1)
                   {
                       Xml_Failure_details Xml_failure_det = new Xml_Failure_details();
                       XmlElement Elem = (XmlElement)node;
                       string dec = null;
                       Xml_failure_det.Failure_Name = Elem.ChildNodes.Item(0).InnerText.Trim();
                       string b = Elem.ChildNodes.Item(1).ChildNodes.Item(0).InnerText.Trim();
                       // The word index from the XML becomes the leading hex digits of the code.
                       // For example, word "3" with bit "5" gives "3" + "0020" = "30020", which is
                       // 196640 in decimal. A failure whose word is not a number gets no code and
                       // is left out, so its spreadsheet row is only logged.
                       int word;
                       if (!int.TryParse(b, out word))
                           continue;
                       // Convert.ToString with base 16 gives lowercase digits, for example 12
                       // becomes "c". They are upper-cased when the code is put together.
                       string hex1 = Convert.ToString(word, 16);
                       string a = Elem.ChildNodes.Item(1).ChildNodes.Item(1).InnerText.Trim();
                       // Each bit index becomes a four-digit hex mask with only that bit set. Bits
                       // 10 to 15 are accepted either as decimal numbers or as hex letters in
                       // either case. A value outside these cases stays as it is and is appended
                       // unchanged.
                       if (a == "0")
                           a = "0001";
                       if (a == "1")
                           a = "0002";
                       if (a == "2")
                           a = "0004";
                       if (a == "3")
                           a = "0008";
                       if (a == "4")
                           a = "0010";
                       if (a == "5")
                           a = "0020";
                       if (a == "6")
                           a = "0040";
                       if (a == "7")
                           a = "0080";
                       if (a == "8")
                           a = "0100";
                       if (a == "9")
                           a = "0200";
                       if (a == "A" || a == "a" || a == "10")
                           a = "0400";
                       if (a == "B" || a == "b" || a == "11")
                           a = "0800";
                       if (a == "C" || a == "c" || a == "12")
                           a = "1000";
                       if (a == "D" || a == "d" || a == "13")
                           a = "2000";
                       if (a == "E" || a == "e" || a == "14")
                           a = "4000";
                       if (a == "F" || a == "f" || a == "15")
                           a = "8000";
                       // Example: word 12 with bit "A" gives "C" + "0400" = "C0400", which parses
                       // to 787456.
                       string heX = hex1.ToUpper() + a;

                       // A code with more than eight significant hex digits, such as a word above
                       // FFFF, makes int.Parse throw OverflowException.
                       int num = int.Parse(heX.Replace("0x", "").Replace("0X", ""), System.Globalization.NumberStyles.HexNumber);
                       dec = Convert.ToString(num);
                       Xml_failure_det.HEX_value = heX;
                       Xml_failure_det.DEC_value = dec;
                       // The generic data ID is stored unchanged and is later copied into the
                       // summary XML.
                       Xml_failure_det.FailureBitGenericDataID = Elem.ChildNodes.Item(4).ChildNodes.Item(0).InnerText.Trim();
                       XML_data.Add(Xml_failure_det.Failure_Name);
                       xml_failure_dets.Add(Xml_failure_det);
                   }
                List<string> Debug_log = new List<string>();
                // Starts at row 2, so the first sheet row is never treated as a failure.
                for (int sr = 2; sr <= excel_Rows; sr++)
                    {                        
                        FSF_Spec_Row sd = new FSF_Spec_Row();
                        // Column 1 holds the failure name, which must equal a Failure_Name from
                        // the XML exactly, including case.
                        sd.FailureName = (string)(excelws.Cells[sr, 1] as Excel.Range).Value2;
                        // Column 3 is read through Text, so the value is the string as Excel
                        // displays it, formatting included.
                        string fsf_spec_dtc_value = (string)(excelws.Cells[sr, 3] as dynamic).Text.ToString();
                        // These three lists are created anew for each row, so one row's output
                        // lines never reach another row's files.
                        List<string> Std_txt_test = new List<string>();
                        List<string> Rec_txt_test = new List<string>();
                        List<string> Mem_txt_test = new List<string>();
                        // Rows with an empty name are passed over and produce no output.
                        if (string.IsNullOrEmpty(sd.FailureName))
                        {

                        }
                        else
                        {
                            Xml_Failure_details Xml_Dets_failures = xml_failure_dets.Find(fail => fail.Failure_Name == sd.FailureName);
                            // A matched failure with no hex code or no decimal code is only added
                            // to the debug log by name.
                            if (string.IsNullOrEmpty(Xml_Dets_failures.DEC_value) || string.IsNullOrEmpty(Xml_Dets_failures.HEX_value))
                            {
                                Debug_log.Add(sd.FailureName);
                            }
                            else
                            {
                                #region Xml 
                                // When this box is checked, each matched row adds one Failure_Bit
                                // element under root. It holds the DTC text from the sheet, both
                                // codes, fixed values of 1, and variable names formed by prefixing
                                // the failure name.
                                if (checkBox9.Checked == true)
                                {
                                    writer.WriteStartElement("Failure_Bit");
                                    writer.WriteStartElement("Failure_name");
                                    writer.WriteString(sd.FailureName);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("DTC_value");
                                    writer.WriteString(fsf_spec_dtc_value);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("HEX_value");
                                    writer.WriteString(Xml_Dets_failures.HEX_value);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("DEC_value");
                                    writer.WriteString(Xml_Dets_failures.DEC_value);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Failram_value");
                                    writer.WriteString("Fbd_cur_" + sd.FailureName);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Failram_Mem_value");
                                    writer.WriteString("Fbd_mem_" + sd.FailureName);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Failure_Bit_value");
                                    writer.WriteString("1");
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Mem_Rec_Relevant_value");
                                    writer.WriteString("1");
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("GenFailBitID_value");
                                    writer.WriteString(Xml_Dets_failures.FailureBitGenericDataID);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("Failram_Fin_value");
                                    writer.WriteString("Fbd_Fin_" + sd.FailureName);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                                #endregion Xml
                                #region TestRun files for Dynamic failure bitmap
                                // When this box is checked, TestRun files are generated for the
                                // row. The template folder is listed again for each row that is
                                // handled.
                                if (checkBox10.Checked == true)
                                {
                                    string[] Templet_files = null;
                                    try
                                    {                                      
                                        Templet_files = Directory.GetFiles(Templet_folder);
                                    }
                                    catch (DirectoryNotFoundException ee)
                                    {
                                        MessageBox.Show("TestRun_Templet folder should present with TestRun template file");
                                        return;
                                    } 
                                    foreach (string x in Templet_files)
                                    {
                                        // Only the file name is kept, so the template can be
                                        // reopened through the template folder path.
                                        string z1 = x.Substring(x.LastIndexOf("\\") + 1);
                                        // The test ignores case. A template whose name contains
                                        // both _REC and _MEM goes through both branches below.
                                        if (z1.ToUpper().Contains("_REC") || z1.ToUpper().Contains("_MEM"))
                                        {
                                            if (z1.ToUpper().Contains("_REC"))
                                            {
                                                // In _REC templates, a line holding the placeholder
                                                // command is replaced by a fixed command with 50 and
                                                // the decimal code. The Failure_name placeholder is
                                                // filled in on the other lines.
                                                string[] Rec = File.ReadAllLines(Templet_folder + "\\" + z1);
                                                foreach (string q in Rec)
                                                {
                                                    if (q.Contains("DVAwr CCP.SetFailureData Abs -1 0"))
                                                        Rec_txt_test.Add("        DVAwr CCP.SetFailureData Abs 50 " + Xml_Dets_failures.DEC_value);
                                                    else if (q.Contains("Failure_name"))
                                                        Rec_txt_test.Add(q.Replace("Failure_name", sd.FailureName));
                                                    else
                                                        Rec_txt_test.Add(q);
                                                }
                                                if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\"))
                                                    Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\");
                                                // The output file is named after the failure with a
                                                // _Rec suffix and no extension, and it replaces any
                                                // earlier file of that name.
                                                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\\\" + sd.FailureName + "_Rec", Rec_txt_test);
                                             }
                                            if (z1.ToUpper().Contains("_MEM"))
                                            {
                                                // _MEM templates are copied unchanged; only the
                                                // output file name carries the failure name.
                                                string[] Mem = File.ReadAllLines(Templet_folder + "\\" + z1);
                                                foreach (string q in Mem)
                                                {
                                                    Mem_txt_test.Add(q);
                                                }
                                                if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\"))
                                                    Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\");
                                                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\\\" + sd.FailureName + "_Mem", Mem_txt_test);
                                            }
                                        }
                                        else
                                        {
                                            // .ts templates are left out here; they are the
                                            // headers for the sequence files built after the row
                                            // loop.
                                            if (z1.EndsWith(".ts"))
                                            {

                                            }
                                            else
                                            {
                                                string[] Std = File.ReadAllLines(Templet_folder + "\\" + z1);
                                                int parameter_count = 0;
                                                foreach (string q in Std)
                                                {
                                                    if (q.Contains("Datalyser.Cmd"))
                                                        parameter_count++; 
                                                }
                                                // A standard template must contain exactly two lines
                                                // with Datalyser.Cmd, otherwise the whole run stops.
                                                // Files already written are kept and the summary XML
                                                // is closed as it stands.
                                                if (parameter_count != 2)
                                                {
                                                    MessageBox.Show("TestRun Templet not contain proper Datalyser command for start and stop");
                                                    parameter_count = 0;
                                                    return;
                                                }
                                                foreach (string q in Std)
                                                {
                                                    // The same substitutions as for _REC, except that
                                                    // the fixed command uses -1 instead of 50 in front
                                                    // of the decimal code.
                                                    if (q.Contains("DVAwr CCP.SetFailureData Abs -1 0"))
                                                        Std_txt_test.Add("        DVAwr CCP.SetFailureData Abs -1 " + Xml_Dets_failures.DEC_value);
                                                    else if (q.Contains("Failure_name"))
                                                        Std_txt_test.Add(q.Replace("Failure_name", sd.FailureName));
                                                    else
                                                        Std_txt_test.Add(q);
                                                }
                                                if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\"))
                                                    Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\");
                                                // The standard TestRun file takes the bare failure
                                                // name as its file name. The .ts step further down
                                                // relies on this.
                                                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\\\" + sd.FailureName, Std_txt_test);
                                            }
                                        }
                                    #endregion TestRun files for Dynamic failure bitmap
                                }

                                }
                            }
                        }                                           
                    }
                    // The separator and explanation are written after the names of the failures
                    // that got no code.
                    Debug_log.Add("--------------------");
                    Debug_log.Add("Not able to genearte TestRun file as failure doesn't have FailureBitDynAddressBit value in XML file .");
                    if (!Directory.Exists(System.IO.Directory.GetCurrentDirectory() + "\\Debug\\"))
                        Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + "\\Debug\\");
                    // The debug log file is rewritten on every run, even when no failures were
                    // logged.
                    File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\Debug\\TestRun_NotGenerated.txt", Debug_log);
                 #endregion Loop 3:TestRun for Dynamic failure bitmap
               #region CREATING .ts File

                List<string> txt_test_file_for_std = new List<string>();
                List<string> txt_test_file_for_rec = new List<string>();
                List<string> txt_test_file_for_mem = new List<string>();
                string[] items = null;
                try
                {
                    // The TestRun folder is not emptied at the start, so files left from earlier
                    // runs are listed here too and become steps.
                    items = Directory.GetFiles(System.IO.Directory.GetCurrentDirectory() + "\\TestRun\\");
                }
                catch (DirectoryNotFoundException ee)
                {
                    MessageBox.Show("Keep TestRun folder....");
                    return;
                }
                    
                string[] txt_items = null;
                try
                {
                    txt_items = Directory.GetFiles(Templet_folder);
                }
                catch (DirectoryNotFoundException ee)
                {
                    MessageBox.Show("TestRun_Templet folder should present with TestRun template file");
                    return;
                }
                // Step numbers run on across every .ts template and every standard TestRun file, so
                // each step in the output files has a unique number.
                int count_ts = 1;
                foreach (string txt_test in txt_items)
                {
                    string z2 = txt_test.Substring(txt_test.LastIndexOf("\\") + 1);
                    // Files that do not end in .ts are skipped here.
                    if (z2.EndsWith(".ts"))
                    {
                        // The header is copied only while no step has been numbered. For example,
                        // if the first .ts template adds steps 1 and 2, a second .ts template adds
                        // steps 3 and 4 with no header of its own.
                        if (count_ts == 1)
                        {
                            string[] Header = File.ReadAllLines(Templet_folder + "\\" + z2);
                            foreach (string q in Header)
                            {
                                txt_test_file_for_std.Add(q);
                                txt_test_file_for_rec.Add(q);
                                txt_test_file_for_mem.Add(q);
                            }
                        }
                        // Every standard file in the TestRun folder becomes a step in all three
                        // sequence files, each under its own STD, REC or MEM path. The _Rec and _Mem
                        // files written beside it are the REC and MEM steps, not steps of their own.
                        foreach (string item in items)
                        {
                            string z1 = Path.GetFileName(item);
                            if (z1.EndsWith("_Rec") || z1.EndsWith("_Mem"))
                                continue;
                                // Each step takes two lines: one declaring it as a TestRun and one
                                // naming it. The REC and MEM names get an upper-case suffix, while
                                // the files on disk use _Rec and _Mem.
                                txt_test_file_for_std.Add("Step." + count_ts + " = TestRun");
                                txt_test_file_for_std.Add("Step." + count_ts + ".Name = FSF_Testruns/STD/" + z1);
                                
                                txt_test_file_for_rec.Add("Step." + count_ts + " = TestRun");
                                txt_test_file_for_rec.Add("Step." + count_ts + ".Name = FSF_Testruns/REC/" + z1 + "_REC");
                                
                                txt_test_file_for_mem.Add("Step." + count_ts + " = TestRun");
                                txt_test_file_for_mem.Add("Step." + count_ts + ".Name = FSF_Testruns/MEM/" + z1 + "_MEM");
                                
                            count_ts++;
                        }
                    }
                }
                // The three sequence files go directly into the working directory, and each
                // replaces any earlier file.
                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\FSF_TESTS_SW_FACTORY_STD"+".ts", txt_test_file_for_std);
                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\FSF_TESTS_SW_FACTORY_REC"+ ".ts", txt_test_file_for_rec);
                File.WriteAllLines(System.IO.Directory.GetCurrentDirectory() + "\\FSF_TESTS_SW_FACTORY_MEM"+ ".ts", txt_test_file_for_mem);
                #endregion CREATING .ts File

                #region SAVING XML FILE

                // Closes the root element opened before the row loop. WriteEndDocument closes any
                // element still open, and Close then flushes the file.
                writer.WriteEndElement();
     
                writer.WriteEndDocument();
                writer.Close();
                #endregion SAVING XML FILE
               // The message is shown only when the run reaches the end without an early return or
               // an exception.
               MessageBox.Show("XML File,TestRuns and .ts file are created ! ");
                }
                finally
                {
                    // On an early return the summary XML is closed as it stands, with its open
                    // elements ended. Whatever the end, the button is enabled again and the Excel
                    // instance started at the beginning of the method is shut down.
                    if (writer != null)
                        writer.Close();
                    if (IsHandleCreated)
                        Invoke((MethodInvoker)delegate { button2.Enabled = true; });
                    // Quit runs even when an exception leaves the method, so the Excel instance
                    // does not outlive the run.
                    excel.Quit();
                }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When called with disposing true, the components container is released first, and then
        /// the base form disposes its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
