namespace FSF_Eval_Generator
{
    // One row of the FSF spec sheet.
    public class t
    {
        public string FailureName;
    }
}
