/*
 * Reader fixed to the file "AFCalibration.XML" and the section "AFCalib", and the one-argument
 * constructor passes true as the mode.
 */
namespace ObveDex.Mobile.App
{
    class MyXMLDocumentRead_AFCalib : BaseMyXMLDocumentRead
    {
        public MyXMLDocumentRead_AFCalib(string key) : base(key, "AFCalibration.XML", "AFCalib", true) { }
        public MyXMLDocumentRead_AFCalib(string key, bool mode) : base(key, "AFCalibration.XML", "AFCalib", mode) { }
    }
}
