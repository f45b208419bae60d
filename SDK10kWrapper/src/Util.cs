/*
 * Decides once, in the static constructor, whether the code runs inside a designer by matching the
 * lower-cased current process name against a fixed list of IDE names; DesignMode returns that
 * cached answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SDK10kWrapper
{
    internal static class Util
    {
        private static bool _designMode;
                static Util()
        {
            var knownNames = new List<string>() { "devenv", "vcsexpress", "vbexpress", "vcexpress", "sharpdevelop" };

            using (var p = Process.GetCurrentProcess())
            {
                var processName = p.ProcessName.ToLower();
                _designMode = knownNames.Contains(processName);
            }
        }

        public static bool DesignMode
        {
            get { return _designMode; }
        }
    }

}
