namespace FSF_Eval_Generator
{
    // One FailureBit of the dynamic failure-bitmap XML. A struct, so that List.Find gives an empty
    // entry, not null, for a spreadsheet name that is not in the XML.
    public struct Xml_Failure_details
    {
        public string Failure_Name;
        public string HEX_value;
        public string DEC_value;
        public string FailureBitGenericDataID;
    }
}
