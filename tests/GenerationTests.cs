/*
 * Drives the generator form end to end against a copy of the test data and checks what it writes.
 * Each test's constructor copies the data tree into a fresh temporary folder and makes it the
 * current directory, because the form reads and writes by relative paths. The test may then delete
 * or edit inputs, calls Run with the two boxes set, and reads the outputs back from that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FSF_Eval_Generator;
using Xunit;

// Each test makes its own folder the process's current directory, so none may run beside another.
public class GenerationTests : IDisposable
{
    /// <summary>
    /// Taken at construction, before the constructor changes directory, so Dispose can restore it.
    /// </summary>
    private readonly string previousDirectory = Directory.GetCurrentDirectory();
    /// <summary>
    /// The "N" format gives 32 hex digits without dashes, so each instance gets its own folder.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "fsf_" + Guid.NewGuid().ToString("N"));

    public GenerationTests()
    {
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
        {
            // The +1 skips the separator after the data path, leaving the file's path relative to
            // data.
            string target = Path.Combine(folder, file.Substring(data.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Directory.SetCurrentDirectory(folder);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousDirectory);
        // Recursive, so every output the run wrote goes with the copied inputs.
        Directory.Delete(folder, true);
    }

    // Runs the job as a person would: ticks the boxes, clicks the button and closes the message
    // box that ends the run. The button takes no second click while the run goes on, and is
    // enabled again when it ends.
    private static void Run(bool xml, bool testRuns)
    {
        using (Form1 form = new Form1())
        {
            form.Show();
            ((CheckBox)form.Controls["checkBox9"]).Checked = xml;
            ((CheckBox)form.Controls["checkBox10"]).Checked = testRuns;
            Button button = (Button)form.Controls["button2"];
            button.PerformClick();
            // PerformClick returns before the run has ended, so the button must already be
            // disabled here.
            Assert.False(button.Enabled);
            Stopwatch watch = Stopwatch.StartNew();
            Form box = null;
            while (box == null)
            {
                // The stopwatch is never restarted, so this minute also bounds the wait in the
                // second loop.
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1), "no message box ended the run");
                // Pumping messages on this thread lets the form's handlers and the message box
                // come up.
                Application.DoEvents();
                Thread.Sleep(50);
                // Any open form other than the main one is taken to be the message box.
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
            }
            // Invoke runs Close on the thread that owns the box, whichever thread shows it.
            box.Invoke(new Action(box.Close));
            while (!button.Enabled)
            {
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(1), "the button stayed disabled");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }

    private string Output(string path)
    {
        return Path.Combine(folder, path);
    }

    [Fact]
    public void SummaryXmlListsMatchedFailuresAndLogsTheRest()
    {
        Run(true, false);

        XElement[] bits = XDocument.Load(Output("XML_File/FSF_SW_FACTORY_TESTs.xml")).Root.Elements("Failure_Bit").ToArray();
        Assert.Equal(new[] { "FB_Alpha", "FB_Beta", "FB_Gamma" }, bits.Select(b => (string)b.Element("Failure_name")));
        Assert.Equal(new[] { "P0A1F", "001234", "C1234" }, bits.Select(b => (string)b.Element("DTC_value")));
        // HEX and DEC hold the same number: 0x30020 = 3*65536 + 32 = 196640, and 0x10800 = 65536 +
        // 2048 = 67584.
        Assert.Equal(new[] { "30020", "10800", "10800" }, bits.Select(b => (string)b.Element("HEX_value")));
        Assert.Equal(new[] { "196640", "67584", "67584" }, bits.Select(b => (string)b.Element("DEC_value")));
        Assert.Equal(new[] { "GEN_ALPHA", "GEN_BETA", "GEN_GAMMA" }, bits.Select(b => (string)b.Element("GenFailBitID_value")));
        Assert.Equal("Fbd_cur_FB_Alpha", (string)bits[0].Element("Failram_value"));
        Assert.Equal("Fbd_mem_FB_Alpha", (string)bits[0].Element("Failram_Mem_value"));
        Assert.Equal("Fbd_Fin_FB_Alpha", (string)bits[0].Element("Failram_Fin_value"));

        string[] log = File.ReadAllLines(Output("Debug/TestRun_NotGenerated.txt"));
        // Spreadsheet names with no XML match come first, then a dashed separator line.
        Assert.Equal(new[] { "FB_Missing", "FB_NoWord", "--------------------" }, log.Take(3));
    }

    [Fact]
    public void TestRunAndSequenceFilesAreWrittenForEachMatchedFailure()
    {
        Run(false, true);

        // With the XML box unticked, the file is still written but its root has no children.
        Assert.Empty(XDocument.Load(Output("XML_File/FSF_SW_FACTORY_TESTs.xml")).Root.Elements());

        string[] std = File.ReadAllLines(Output("TestRun/FB_Alpha"));
        Assert.Contains("        DVAwr CCP.SetFailureData Abs -1 196640", std);
        Assert.Contains("    Check Fbd_cur_FB_Alpha == 1", std);
        // Every placeholder must have been replaced: no Failure_name text is left and no step sets
        // the failure data to 0.
        Assert.DoesNotContain(std, l => l.Contains("Failure_name") || l.Contains("Abs -1 0"));
        string[] rec = File.ReadAllLines(Output("TestRun/FB_Alpha_Rec"));
        Assert.Contains("        DVAwr CCP.SetFailureData Abs 50 196640", rec);
        Assert.Contains("// Record TestRun for FB_Alpha", rec);
        // The MEM file is a plain copy of its template.
        Assert.Equal(File.ReadAllLines(Output("TestRun_Templet/TestRun_MEM")), File.ReadAllLines(Output("TestRun/FB_Alpha_Mem")));
        Assert.False(File.Exists(Output("TestRun/FB_Missing")));

        // Three matched failures times three variants (standard, Rec, Mem) gives 9 files.
        Assert.Equal(9, Directory.GetFiles(Output("TestRun")).Length);
        string[] written = { "FB_Alpha", "FB_Beta", "FB_Gamma" };
        string[] header = File.ReadAllLines(Output("TestRun_Templet/Header.ts"));
        string[][] ts = new[] { "STD", "REC", "MEM" }.Select(k => File.ReadAllLines(Output("FSF_TESTS_SW_FACTORY_" + k + ".ts"))).ToArray();
        foreach (string[] lines in ts)
        {
            Assert.Equal(header, lines.Take(header.Length));
            // One step is two lines, so three failures give the header plus 6 lines.
            Assert.Equal(header.Length + 2 * written.Length, lines.Length);
        }
        string[] files = new string[written.Length];
        for (int n = 1; n <= written.Length; n++)
        {
            // For n = 1, step is header.Length, the first line after the header; step + 1 is its
            // Name line.
            int step = header.Length + 2 * n - 2;
            files[n - 1] = ts[0][step + 1].Substring(("Step." + n + ".Name = FSF_Testruns/STD/").Length);
            foreach (string[] lines in ts)
                Assert.Equal("Step." + n + " = TestRun", lines[step]);
            Assert.Equal("Step." + n + ".Name = FSF_Testruns/STD/" + files[n - 1], ts[0][step + 1]);
            Assert.Equal("Step." + n + ".Name = FSF_Testruns/REC/" + files[n - 1] + "_REC", ts[1][step + 1]);
            Assert.Equal("Step." + n + ".Name = FSF_Testruns/MEM/" + files[n - 1] + "_MEM", ts[2][step + 1]);
        }
        // Steps need not come in name order, so only the sorted set is compared.
        Assert.Equal(written, files.OrderBy(f => f));
    }

    [Fact]
    public void XmlOnlyRunWithoutTemplateFolderKeepsTheSummaryXml()
    {
        // Without templates the XML summary is still produced, but no sequence file is.
        Directory.Delete(Output("TestRun_Templet"), true);

        Run(true, false);

        Assert.Equal(3, XDocument.Load(Output("XML_File/FSF_SW_FACTORY_TESTs.xml")).Root.Elements("Failure_Bit").Count());
        Assert.False(File.Exists(Output("FSF_TESTS_SW_FACTORY_STD.ts")));
    }

    [Fact]
    public void RunWithoutSpecFolderWritesNothing()
    {
        // With no spec folder the run stops before creating either output folder.
        Directory.Delete(Output("FSF_Spec"), true);

        Run(true, true);

        Assert.False(Directory.Exists(Output("XML_File")));
        Assert.False(Directory.Exists(Output("TestRun")));
    }

    [Fact]
    public void StandardTemplateWithoutBothDatalyserCommandsStopsTheRun()
    {
        File.Delete(Output("TestRun_Templet/TestRun_REC"));
        File.Delete(Output("TestRun_Templet/TestRun_MEM"));
        string template = Output("TestRun_Templet/TestRun_Std");
        // Removing the Stop lines, with no REC or MEM template left, makes the run write no test
        // run and no sequence.
        File.WriteAllLines(template, File.ReadAllLines(template).Where(l => !l.Contains("Datalyser.Cmd Stop")));

        Run(true, true);

        Assert.Empty(Directory.GetFiles(Output("TestRun")));
        Assert.False(File.Exists(Output("FSF_TESTS_SW_FACTORY_STD.ts")));
    }
}
