namespace melrito
{
    internal static unsafe partial class Module1
    {
        public static int _labelling(CGraph graph, CLabelling style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _labellingAdvanced(CGraph graph, CLabellingAdvanced style) { return (int)CException.EErrorCode.algorithmFailure; }
    }
}
