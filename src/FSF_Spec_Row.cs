namespace FSF_Eval_Generator
{
    // One row of the FSF spec sheet.
    public class FSF_Spec_Row
    {
        public string FailureName;
    }
}
