namespace melrito
{
    internal static unsafe partial class Module1
    {
        public static int _orthogonal(CGraph graph, COrthogonal style, int generalizationDirection) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _orthogonalCluster(CClusterGraph graph, COrthogonalCluster style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _labelling(CGraph graph, CLabelling style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _labellingAdvanced(CGraph graph, CLabellingAdvanced style) { return (int)CException.EErrorCode.algorithmFailure; }
    }
}
