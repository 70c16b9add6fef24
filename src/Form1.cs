using System;
using System.Threading;
using System.Windows.Forms;

namespace FSF_Eval_Generator
{
    public partial class Form1 : Form
    {
        #region Algorithm

        private Thread thread3;

        public Form1()
        {
            InitializeComponent();
        }

        private void Generate_Click(object sender, EventArgs e)
        {
            CheckForIllegalCrossThreadCalls = false;
            // Generation runs on a new thread so the window stays responsive. The button is disabled
            // here, before the thread starts, so a second click cannot start another run; the run
            // enables it again when it ends.
            button2.Enabled = false;
            thread3 = new Thread(delegate() { FSF_TestRun_Dyn(sender, e); });
            thread3.Start();
        }

        #endregion
    }
}
