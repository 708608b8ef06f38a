namespace melrito
{
    internal static unsafe partial class Module1
    {
        public static void _scaleToRect(helperBase* helper, System.Drawing.RectangleF rect, bool scaleNow) { }
        public static bool _readXML(System.IntPtr graph, int mode, sbyte* fileName) { return false; }
        public static bool _writeXML(System.IntPtr graph, sbyte* fileName, sbyte* delimiter, sbyte* offset) { return false; }
        public static bool _readGML(System.IntPtr graph, sbyte* fileName, int owner, int mode) { return false; }
        public static bool _readGML(System.IntPtr graph, int mode, sbyte* fileName) { return false; }
        public static bool _writeGML(System.IntPtr graph, sbyte* fileName, bool leaveOutTypes = true) { return false; }
        public static void _sortNodeColors(CGraph graph) { }
        public static int _hierarchical(CGraph graph, CHierarchical style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _tree(CGraph graph, CTree style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _circular(CGraph graph, CCircular style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _symmetric(CGraph graph, CSymmetric style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _orthogonal(CGraph graph, COrthogonal style, int generalizationDirection) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _orthogonalCluster(CClusterGraph graph, COrthogonalCluster style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _labelling(CGraph graph, CLabelling style) { return (int)CException.EErrorCode.algorithmFailure; }
        public static int _labellingAdvanced(CGraph graph, CLabellingAdvanced style) { return (int)CException.EErrorCode.algorithmFailure; }
    }
}
