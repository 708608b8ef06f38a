namespace melrito
{
    /// <summary>
    /// This class allows to get additional informations about the current licensing status
    /// </summary>
public class CLicenser
{
        public unsafe string packageInfo()
        {
            string retRTReturn;
            // Copies the native package text into a new managed string on each call.
            retRTReturn = new string(Module1._package);
            return retRTReturn;
        }

        public int errorCode()
        {
            // Returns the raw integer result, not a CException.EErrorCode value.
            return Module1._result;
        }
};

}
