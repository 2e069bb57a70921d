namespace Welvidor.RevitCommonUtils.Trace
{
    public partial class MTraceFunc
    {
        // Entering and leaving a function are traced as notes.
        private void Init()
        {
            MTrace.WriteLine(MTrace.Note, "Enter " + m_funcName);
        }

        private void Cleanup()
        {
            MTrace.WriteLine(MTrace.Note, "Leave " + m_funcName);
        }
    }
}
