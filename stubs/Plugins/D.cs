// Stand-in for the project's dev logger plug-in (Plugins.Dev.D): joins its arguments into one
// line for Unity's log. Colours and bold only mark the console, so they are kept as no-ops here.
using UnityEngine;

namespace Plugins.Dev.D.Helpers
{
    public class D
    {
        private readonly string _line;
        private D(string line) { _line = line; }

        public static void Log(params object[] args) => Debug.Log(Join(args));
        public static D Plain(params object[] args) => new D(Join(args));

        public D Red => this;
        public D Blue => this;
        public D Green => this;
        public D Yellow => this;
        public D Bold => this;
        public void Log() => Debug.Log(_line);

        private static string Join(object[] args) => string.Join(" ", args);
    }
}
